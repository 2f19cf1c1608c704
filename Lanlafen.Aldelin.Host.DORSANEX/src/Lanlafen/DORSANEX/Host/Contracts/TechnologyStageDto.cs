/*
 * Technology stage with its id and name and the technology version it belongs to. All members are
 * required.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    [JsonExcludeTypeInfo]
    public class TechnologyStageDto
    {
        public required long Id { get; set; }

        public required string Name { get; set; }

        public required IdNameModel TechnologyVersion { get; set; }
    }
}
