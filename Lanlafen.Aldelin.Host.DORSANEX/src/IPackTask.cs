using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Marks a task that packs several lines of a multiline task into one: its handler returns one result per packed
/// line, as an XmlTaskResultCollection, and MultilineTaskHandler spreads them over the lines' slots.
/// </summary>
public interface IPackTask
{
}
