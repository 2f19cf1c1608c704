/*
 * Request payload with no logic that carries only a free-text comment for the JSON serializer.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class SuspendJobDto
    {
        public string SuspendComment { get; set; }
    }
}
