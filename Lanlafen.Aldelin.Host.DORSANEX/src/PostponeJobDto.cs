/*
 * Request payload with no logic: a postpone reason id, a comment and the approver's login.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class PostponeJobDto
    {
        public long PostponeReasonId { get; set; }
        public string PostponeComment { get; set; }
        public OperatorLoginModel ApproverLoginModel { get; set; }
    }
}
