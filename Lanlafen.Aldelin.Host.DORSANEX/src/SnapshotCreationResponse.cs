/*
 * Carries a created snapshot's name and GUID identifier back to callers.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class SnapshotCreationResponse
{
    public string Name { get; set; }
    public Guid SnapshotIdentifier { get; set; }
}
