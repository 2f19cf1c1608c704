namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Marks an event about equipment statistics (an item added to or removed from a node, a driver event).
/// </summary>
public interface IStatisticEvent
{
}
