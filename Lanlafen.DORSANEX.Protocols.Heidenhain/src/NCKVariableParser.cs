/*
 * Parser variant that reads PLC:\CONFIG\PLC.CFG and takes the listing path from the line
 * containing PWMPGM.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    internal class NCKVariableParser : VariableParserBase
    {
        public NCKVariableParser(JHMachineInProcess machine, string lstFilePath) : base(machine, lstFilePath)
        {
        }

        protected override string CfgFilePath => "PLC:\\CONFIG\\PLC.CFG";
        protected override string LstFileKey => "PWMPGM";
    }
}
