/*
 * Parser variant that reads its configuration from PLC:\OEM.SYS and takes the listing path from
 * the line containing PLCMAIN.
 */
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    internal class ITNCVariableParser : VariableParserBase
    {
        public ITNCVariableParser(JHMachineInProcess machine, string driverHomeDir) : base(machine, driverHomeDir)
        {
        }

        protected override string CfgFilePath => "PLC:\\OEM.SYS";
        protected override string LstFileKey => "PLCMAIN";
    }
}
