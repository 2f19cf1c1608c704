/*
 * Plain data holders. ClearResult fixes its name, outcome and time at creation, but its message
 * and removed count can still be set afterwards.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorIdent
{
    public long Id { get; set; }
    public long OwnerId { get; set; }
    public string Name { get; set; } = string.Empty;
}

public class ClearResult
{
    public string Name { get; init; }
    public bool IsSuccess { get; init; }
    public DateTimeOffset Timestamp { get; init; }
    public string? Message { get; set; }
    public int RemovedItemsCount { get; set; }
}
