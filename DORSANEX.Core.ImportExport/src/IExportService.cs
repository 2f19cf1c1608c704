/*
 * Contract that accepts export requests one at a time.
 */
namespace DORSANEX.Core.ImportExport
{
  public interface IExportService<TRequest, TResult>
    where TRequest : class
    where TResult : class, new()
  {
    void AddRequest(TRequest request);
  }
}
