/*
 * Outcome of one clean run for one entity, with its time and removed-row count.
 */
namespace DORSANEX.Core.Cleaning;

public class ClearResult
{
    public required string Name { get; init; }

    public bool IsSuccess { get; init; }

    public DateTimeOffset Timestamp { get; init; }

    public string? Message { get; set; }

    public int RemovedItemsCount { get; set; }
}
