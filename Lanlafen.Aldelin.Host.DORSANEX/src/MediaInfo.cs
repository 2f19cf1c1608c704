/*
 * Read-only holder that pairs a stream with its content-type header and file name, all set in the
 * constructor.
 */
using System.IO;
using System.Net.Http.Headers;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class MediaInfo
  {
    public Stream Stream { get; }
    public MediaTypeHeaderValue MediaType { get; }
    public string FileName { get; }

    public MediaInfo(Stream stream, MediaTypeHeaderValue mediaType, string fileName)
    {
      Stream = stream;
      MediaType = mediaType;
      FileName = fileName;
    }
  }
}
