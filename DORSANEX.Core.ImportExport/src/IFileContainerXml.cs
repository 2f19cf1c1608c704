/*
 * Describes a file by name, path, encoding name and content bytes.
 */
namespace DORSANEX.Core.ImportExport;
public interface IFileContainerXml
{
  string FileName { get; set; }
  string FilePath { get; set; }
  string FileEncoding { get; set; }
  byte[] FileBody { get; set; }
}
