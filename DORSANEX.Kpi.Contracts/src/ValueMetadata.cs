/*
 * Metadata with a required Color; Empty is one shared instance with Color green, and its public
 * setters let a change reach every user.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

public class ValueMetadata : IIdContainer
{
    public long Id { get; set; }
    public bool IsGeneral { get; set; }
    public int SortIndex { get; set; }
    public required string Color { get; set; }
    public string? Description { get; set; }
    public string? Format { get; set; }

    public static ValueMetadata
        Empty { get; } = new ValueMetadata { Color = "green" };
}
