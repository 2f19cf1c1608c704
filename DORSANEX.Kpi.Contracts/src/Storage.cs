/*
 * Named storage with an id and an optional connection string.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

public class Storage : IIdContainer
{
    public long Id { get; set; }
    public required string Name { get; set; }
    public string? ConnectionString { get; set; }
}
