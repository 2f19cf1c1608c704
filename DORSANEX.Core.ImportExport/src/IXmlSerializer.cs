/*
 * Contract converting between T instances and XML strings in both directions.
 */
namespace DORSANEX.Core.ImportExport;

public interface IXmlSerializer<T>
  where T : class, new()
{
  string Serialize(T data);
  T Deserialize(string xml);
}
