/*
 * Contract that sends export data given as a string.
 */
namespace DORSANEX.Core.ImportExport;

public interface IExportSender<T>
  where T: class, new()
{
  void Send(string data);
}
