/*
 * Ties a storage id to a configuration id with required option text, a suspend flag, a float
 * priority and an optional start.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

public class StorageOperation : IIdContainer
{
    public long Id { get; set; }
    public long StorageId { get; set; }
    public long ConfigurationId { get; set; }
    public bool ShouldSuspendContext { get; set; }
    public required string OperationOptions { get; set; }
    public float Priority { get; set; }
    public DateTimeOffset? Start { get; set; }
}
