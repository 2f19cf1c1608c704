/*
 * Opens a document link as a MediaStream. Absolute http or https links are downloaded with one
 * shared HttpClient; anything else is read through the file system, with a MIME type taken from
 * the file extension.
 */
using DORSANEX.Core;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DocumentLinkLoader
{
  private static readonly HttpClient httpClient = new();
  private readonly IFileSystem fileSystem;

  public MediaStream GetMediaStream(string link)
  {
    if (Uri.TryCreate(link, UriKind.Absolute, out Uri uri))
    {
      // Absolute URIs with any other scheme, such as file, fall through to the file-system branch
      // below.
      if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
      {
        var response = httpClient.GetAsync(uri).Result;
        // A non-success status throws here, so no stream is returned for a failed download; the
        // file name keeps the whole link after the prefix.
        response.EnsureSuccessStatusCode();

        return new MediaStream
        {
          Stream = response.Content.ReadAsStreamAsync().Result,
          FileName = "DocumentLink_" + link,
          MediaTypeHeader = response.Content.Headers.ContentType
        };
      }
    }

    var fileStream = fileSystem.GetStream(link);

    return new MediaStream
    {
      Stream = fileStream,
      FileName = Path.GetFileName(link),
      MediaTypeHeader = new MediaTypeHeaderValue(GetFileMime(link))
    };
  }

  private string GetFileMime(string filename)
  {
    var mineType = MimeTypeHelper.Get(Path.GetExtension(filename));
    if (mineType == "application/octet-stream")
    {
      // Because this MIME type is not viewable in browser we set avaliable much more weak MIME type.
      mineType = "text/*";
    }

    return mineType;
  }

  public DocumentLinkLoader(IFileSystem fileSystem)
  {
    this.fileSystem = fileSystem;
  }
}
