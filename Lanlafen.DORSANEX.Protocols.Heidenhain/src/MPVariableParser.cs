/*
 * NCK parser variant that differs only in which configuration file it reads; it keeps the PWMPGM
 * key.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    internal class MPVariableParser : NCKVariableParser
    {
        public MPVariableParser(JHMachineInProcess machine, string lstFilePath) : base(machine, lstFilePath)
        {
        }

        protected override string CfgFilePath => "PLC:\\CONFIG\\LATHE\\MANPLUS\\PLC.CFG";
    }
}
