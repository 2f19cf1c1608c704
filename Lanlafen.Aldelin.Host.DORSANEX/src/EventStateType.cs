namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Represents all available DORSANEX data events, state events actually.
    /// </summary>
    public enum EventStateType
    {
        /// <summary>
        /// Represents <see cref="Monitoring.WorkCenterState"/>
        /// </summary>
        WorkCenterStates = 1,

        /// <summary>
        /// Represents <see cref="Monitoring.ErrorMessage"/>
        /// </summary>
        ErrorMessages,

        /// <summary>
        /// Represents <see cref="Monitoring.ControlProgramExecution"/>
        /// </summary>
        ControlProgramExecution,

        /// <summary>
        /// Represents <see cref="Monitoring.SubprogramExecution"/>
        /// </summary>
        SubprogramExecution = 5,

        /// <summary>
        /// Represents <see cref="Monitoring.MachineRealMode"/>
        /// </summary>
        MachineModes = 4,

        /// <summary>
        /// Represents <see cref="Monitoring.MaintenanceEvent"/>
        /// </summary>
        Maintenance = 6,

        /// <summary>
        /// Represents <see cref="Monitoring.Job"/>
        /// </summary>
        Jobs,

        /// <summary>
        /// Represents <see cref="Monitoring.JobCycle"/>
        /// </summary>
        JobCycles,

        /// <summary>
        /// Represents <see cref="Monitoring.JobOperation"/>
        /// </summary>
        JobOperations,

        /// <summary>
        /// Represents <see cref="Monitoring.ServerStatusEvent"/>
        /// </summary>
        ServerStatus,

        /// <summary>
        /// Represents <see cref="Monitoring.ChannelExecution"/>
        /// </summary>
        ChannelStates,

        /// <summary>
        /// Represents <see cref="Monitoring.Ticket"/>
        /// </summary>
        Tickets,

        /// <summary>
        /// Represents <see cref="Monitoring.Foreman"/>
        /// </summary>
        Foremen,

        /// <summary>
        /// Represents <see cref="Monitoring.PersonalShift"/>
        /// </summary>
        PersonalShifts,

        /// <summary>
        /// Represents <see cref="Monitoring.ToolChange"/>
        /// </summary>
        Tools = 16,

        /// <summary>
        /// Represents <see cref="Monitoring.SignalValue"/>
        /// </summary>
        Signals = 17,

        /// <summary>
        /// Represents <see cref="Monitoring.ProductReleaseEvent"/>
        /// </summary>
        ProductRelease = 18,

        /// <summary>
        /// Represents <see cref="Monitoring.ProgramUploadEvent"/>
        /// </summary>
        ProgramUpload = 19,

        /// <summary>
        /// Represents <see cref="Monitoring.StateCoverTypeEvent"/>
        /// </summary>
        StateCoverTypes = 20,

        /// <summary>
        /// Represents <see cref="Monitoring.JobOutput"/>
        /// </summary>
        JobOutputs = 21,

    }
}
