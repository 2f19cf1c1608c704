/*
 * Exposes several XmlTaskBase items carried by one task as an array.
 */
namespace DORSANEX.Core.ImportExport;

public interface IMultilineTask
{
  XmlTaskBase[] Tasks { get; }
}
