/*
 * Holds a user's Id, nullable SID and Language strings, and Deactivated and Deleted flags; every
 * property can be set and none is required.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.Security
{
    [JsonExcludeTypeInfo]
    public class UserThinModel
    {
        public long Id { get; set; }
        public string? SID { get; set; }
        public string? Language { get; set; }
        public bool Deactivated { get; set; }
        public bool Deleted { get; set; }
    }

}
