namespace Lanlafen.DORSANEX.Host.Contracts
{
    /// <summary>
    /// DTO only for one job in pair with <see cref="JobCardDto"/>
    /// </summary>
    [JsonExcludeTypeInfo]
    public class JobDetailsDto
    {
        public required TechnologyStageDto TechnologyStage { get; set; }

        public required TechnologyOperationRunDto CurrentTechnologyOperationRun { get; set; }

        /// <summary>
        /// A precomputed flag, so clients do not have to derive whether a control program can be
        /// uploaded.
        /// </summary>
        public required bool ControlProgramCanBeUploaded { get; set; }

        public required AvailableJobActions AvailableActions { get; set; }

        public required IdNameModel CreatedBy { get; set; }

        public required string ChannelName { get; set; }

        public required int MachineStatisticsCount { get; set; }

        /// <summary>
        /// Contains the work center identifiers of the job pool of the current job.
        /// </summary>
        public required long[] JobPoolWorkCenterIds { get; set; }
    }
}
