/*
 * Contract for building a TResult from an export request.
 */
namespace DORSANEX.Core.ImportExport;

public interface IExportBuilder<TRequest, TResult>
  where TRequest : class
  where TResult : class, new()
{
  TResult Build(TRequest request);
}
