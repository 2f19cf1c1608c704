/*
 * Contract that picks the XmlTaskHandlerBase for a given task.
 */
namespace DORSANEX.Core.ImportExport;

public interface ITaskHandlerResolver
{
  XmlTaskHandlerBase Resolve(XmlTaskBase task);
}
