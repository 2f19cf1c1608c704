/*
 * Bundles an open stream with its path, file name and a MIME type the browser can show; the object
 * only holds the stream and never disposes it.
 */
using System.IO;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  // Image adapted to be shown in browser
  public class BrowserViewableMediaStream
  {
    public Stream Stream { get; }
    public string Path { get; set; }
    public string FileName { get; set; }

    public string MediaType { get; }

    public BrowserViewableMediaStream(string path, string filename, Stream stream, string mediaType)
    {
      Path = path;
      FileName = filename;
      Stream = stream;
      MediaType = mediaType;
    }
  }
}
