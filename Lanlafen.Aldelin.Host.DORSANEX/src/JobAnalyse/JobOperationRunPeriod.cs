using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    /// <summary>
    /// One run period of an operation. A null End means the run is still going, while
    /// ActualDuration is a double filled in by the caller.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class JobOperationRunPeriod
    {
        public long Id { get; set; }
        public DateTimeOffset Start { get; set; }

        public DateTimeOffset? End { get; set; }
        public string StartOperatorName { get; set; }
        /// <summary>
        /// The planned duration comes already formatted as a string, not as a number.
        /// </summary>
        public string PlannedDurationString { get; set; }
        public double ActualDuration { get; set; }
        public int? CycleNumber { get; set; }

        /// <summary>
        /// Контекст выполнения операции
        /// </summary>
        public TechnologyOperationCategory OperationCategory { get; set; }

        /// <summary>
        /// Доступные типы выполнения операции.
        /// Только для OperationCategory = Regular
        /// </summary>
        public TechnologyOperationType OperationType { get; set; }

        /// <summary>
        /// Имя операции
        /// </summary>
        public string OperationName { get; set; }

        /// <summary>
        /// Имя причины простоя с которой был запущен период.
        /// </summary>
        public string OvertimeReasonName { get; set; }

        /// <summary>
        /// Цвет причины простоя с которой был запущен период.
        /// </summary>
        public string OvertimeReasonColor { get; set; }

        /// <summary>
        /// This is null when no NC program is linked to the period.
        /// </summary>
        public NcProgramJobOperationRunPeriod NcProgram { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class NcProgramJobOperationRunPeriod
    {
        public long ProgramId { get; set; }

        public string ProgramName { get; set; }

        public long ProgramVersionId { get; set; }

        public int ProgramVersionNumber { get; set; }
    }
}
