/*
 * Holds one PLC variable that a variable parser found and reads its current value on demand.
 * FullAddress is built on first use from type and address and then kept: type W at address 20
 * gives \PLC\memory\W\20. Value is never stored, so every read fetches again, through
 * DataAccessBase for type K and through the machine's data-access interface for every other type.
 */
using Microsoft.CSharp.RuntimeBinder;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public class CncVariable
    {
        private string fullAddress;

        public uint Address;
        public string Name { get; }
        public IJHDataEntry Value => GetValue();
        public string FullAddress =>
            string.IsNullOrWhiteSpace(fullAddress)
                ? fullAddress = $"\\PLC\\memory\\{Type}\\{Address}"
                : fullAddress;
        public VariableType Type { get; }
        public string AdditionalInfo { get; }
        private JHMachineInProcess Machine { get; }

        internal CncVariable(JHMachineInProcess machine, string name, VariableType type, uint address,
            string additionalInfo = "")
        {
            this.Machine = machine;
            Name = name;
            Type = type;
            AdditionalInfo = additionalInfo;
            Address = address;
        }

        private IJHDataEntry GetValue()
        {
            if (Type == VariableType.K)
                return DataAccessBase.CreateDataEntry(FullAddress, Address);

            return ((IJHDataAccess) Machine.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHDATAACCESS))
                .GetDataEntry(FullAddress);
        }
    }
}
