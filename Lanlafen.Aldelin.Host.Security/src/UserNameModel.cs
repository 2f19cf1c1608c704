
/*
 * A user record pairing a numeric Id with SID and DisplayName strings, both required at
 * initialization.
 */
namespace Lanlafen.Aldelin.Host.Security
{
    using Lanlafen.Aldelin.Host.Security;

    public class UserNameModel
    {
        public long Id { get; set; }
        public required string SID { get; set; }
        public required string DisplayName { get; set; }
    }
}
