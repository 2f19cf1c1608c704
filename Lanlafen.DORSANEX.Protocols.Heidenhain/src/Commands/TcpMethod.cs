/*
 * Internal list of client operations, numbered in declaration order from Disconnect at 0. Many
 * names match methods of IAutomaticCommands, IErrorCommands, IProcessDataCommands and
 * IVersionCommands. Only Disconnect is pinned, so reordering or inserting members changes every
 * later value.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Commands
{
    internal enum TcpMethod : byte
    {
        Disconnect = 0,
        GetAccessToLogData,
        GetLogDataRequest,
        SaveLogData,
        GetCutterLocation,
        GetDncMode,
        GetExecutionMode,
        GetExecutionPoint,
        GetOverrideInfo,
        GetProgramStatus,
        GetActiveTool,
        SelectProgram,
        SetOverrideFeed,
        SetOverrideSpeed,
        SetOverrideRapid,
        GetAxesInfo,
        GetChannelInfo,
        MakeScreenShot,
        CreateServiceFile,
        ClearAllErrors,
        GetErrorDescription,
        GetFirstError,
        GetNextError,
        OptCheckAndEnable,
        GetNcUpTime,
        GetMachineUpTime,
        GetMachineRunningTime,
        GetSpindleRunningTime,
        GetSik,
        GetVersionNcSoftware,
        GetVersion,
    }
}
