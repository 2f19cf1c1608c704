/*
 * One run of a technology operation: its order, category, planned and completed durations, data
 * input and control program.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    [JsonExcludeTypeInfo]
    public class TechnologyOperationRunDto
    {
        public long Id { get; set; }

        public long TechnologyOperationId { get; set; }

        public int Order { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public TechnologyOperationCategory Category { get; set; }

        /// <summary>
        /// Durations are whole milliseconds in a long; for example, 90 seconds is 90000.
        /// </summary>
        public long PlannedDurationMilliseconds { get; set; }

        public long CurrentCompletedRunDurationMilliseconds { get; set; }

        public DataInputDto DataInput { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Control program details for the run, of type ControlProgramOperationRunDto.
        /// </summary>
        public ControlProgramOperationRunDto NcProgram { get; set; }

        public bool HasMediaFiles { get; set; }

        /// <summary>
        /// Nullable, so a run can have no cycle number.
        /// </summary>
        public int? CycleNumber { get; set; }
    }
}
