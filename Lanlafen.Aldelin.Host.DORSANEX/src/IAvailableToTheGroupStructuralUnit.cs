using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Structural unit whose visibility is open to all users or limited to the listed groups.
/// </summary>
public interface IAvailableToTheGroupStructuralUnit : IStructuralUnit
{
    /// <summary>
    /// Groups of users the unit is available to.
    /// </summary>
    EntitySet<Group> Groups { get; }

    /// <summary>
    /// Available to all users, whatever the groups.
    /// </summary>
    bool AvailableToAll { get; set; }
}
