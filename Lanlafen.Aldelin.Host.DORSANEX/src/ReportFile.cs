/*
 * Immutable pair of a file name and its bytes; the bytes may be null.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ReportFile
  {
    public ReportFile(string fileName, byte[] fileBody)
    {
      FileName = fileName;
      FileBody = fileBody;
    }

    public string FileName { get; }
    public byte[] FileBody { get; }
  }
}
