/*
 * Request payload with no logic, carried by the JSON serializer; it gathers the operator login,
 * overtime and underproduction reasons with their comments, and a reschedule flag.
 */
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class CompleteJobDto
    {
        public OperatorLoginModel OperatorLoginModel { get; set; }
        /// <summary>
        /// Each entry pairs a reason id with a duration in seconds, so one overtime can be split
        /// over several reasons.
        /// </summary>
        public SplitReason[] JobOvertimeReasons { get; set; }
        public string JobOvertimeComment { get; set; }
        public long? LastOperationOvertimeReasonId { get; set; }
        public long? UnderproductionReasonId { get; set; }
        public string UnderproductionComment { get; set; }
        public bool Reschedule { get; set; }
    }
}
