/*
 * Declares the security view with an id: its flags, the name it inherits from, and its groups as
 * id-name pairs.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEnterpriseSecurityModel : IModelWithId
    {
        bool Inherit { get; set; }

        string InheritedFromName { get; set; }

        bool AvailableToAll { get; set; }

        IdNameModel[] Groups { get; set; }
    }
}
