/*
 * Wraps a downtime reason model with its record id, the downtime's machine state type and a split
 * flag. The constructor hands the source model to the base constructor first, then sets these
 * three.
 */
using System.Text.Json;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class DowntimeReasonDto : DowntimeReasonModel
    {
        public bool Splitted { get; set; }

        public MachineStateType DowntimeType { get; set; }

        public DowntimeReasonDto(DowntimeReasonModel downtimeReasonModel, long recordId, MachineStateType downtimeType, bool splitted) : base(downtimeReasonModel)
        {
            RecordId = recordId;
            DowntimeType = downtimeType;
            Splitted = splitted;
        }
    }
}
