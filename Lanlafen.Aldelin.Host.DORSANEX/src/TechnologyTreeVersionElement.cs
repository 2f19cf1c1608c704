/*
 * Read-only tree leaf copying a technology version's id, number and life cycle state at
 * construction.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TechnologyTreeVersionElement(TechnologyVersion technologyVersion)
{
    public long Id { get; } = technologyVersion.Id;
    public int VersionNumber { get; } = technologyVersion.VersionNumber;
    public LifeCycleState State { get; } = technologyVersion.LifeCycleState;
}
