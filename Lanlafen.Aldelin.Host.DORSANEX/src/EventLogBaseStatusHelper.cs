/*
 * Groups the enum values that count as error messages and those that mark a machine program as
 * ended, resumed or paused, so that callers share one set of status categories.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class EventLogBaseStatusHelper
    {
        /// <summary>
        /// Accident counts as an error as well as Error.
        /// </summary>
        public static MachineMessageType[] MachineMessageErrorTypes { get; } = [MachineMessageType.Error, MachineMessageType.Accident];
        public static MachineProgramStatus[] MachineProgramEndStatuses { get; } = [MachineProgramStatus.Complete];
        public static MachineProgramStatus[] MachineProgramRecommenceStatuses { get; } = [MachineProgramStatus.Running];
        /// <summary>
        /// Both Waiting and Cancel are treated as a pause.
        /// </summary>
        public static MachineProgramStatus[] MachineProgramPauseStatuses { get; } = [MachineProgramStatus.Waiting, MachineProgramStatus.Cancel];
    }
}
