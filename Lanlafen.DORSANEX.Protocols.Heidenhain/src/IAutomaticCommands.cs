/*
 * Internal contract for reading execution state and changing overrides and program selection;
 * setters report a Result, while GetExecutionPoint and GetOverrideInfo hand data back through ref
 * parameters.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    internal interface IAutomaticCommands
    {
        DNC_MODE GetDncMode();
        IJHCutterLocationList GetCutterLocation(int channel);
        DNC_EXEC_MODE GetExecutionMode();
        JHProgramPositionList GetExecutionPoint(ref object program);
        void GetOverrideInfo(ref int? feed, ref int? speed, ref int? rapid);
        DNC_STS_PROGRAM GetProgramStatus();
        ActiveToolInfo GetActiveTool();
        Result SetOverrideFeed(int feed);
        Result SetOverrideSpeed(int speed);
        Result SetOverrideRapid(int rapid);
        Result SelectProgram(int channel, string programName);
    }
}
