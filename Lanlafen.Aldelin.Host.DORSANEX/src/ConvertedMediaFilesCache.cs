/*
 * Serves media files in a form a browser can display. Each requested TIFF page is turned into a
 * PNG written beside the source file, and that PNG is reused on later requests. GetViewableStream
 * picks which file to open, GetMediaType reports the type the browser will receive, and
 * GetPageCount tells a caller how many pages it may ask for. All calls share the converter and the
 * file system.
 */
using DORSANEX.Core;
using System;
using System.IO;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ConvertedMediaFilesCache : IConvertedMediaFilesCache
  {
    private readonly MediaConverter mediaConverter;
    private readonly IFileSystem fileSystem;

    public string GetMediaType(string path)
    {
      var mediaType = MimeTypeHelper.Get(Path.GetExtension(path));
      // TIFF sources are served as converted PNG pages, so the type reported here has to match
      // what GetViewableStream returns.
      if (mediaType == "image/tiff")
      {
        return "image/png";
      }

      return mediaType;
    }

    public int GetPageCount(string path)
    {
      using var fileStream = fileSystem.GetStream(path);
      return mediaConverter.GetPageCount(fileStream, MimeTypeHelper.Get(Path.GetExtension(path)));
    }

    public BrowserViewableMediaStream GetViewableStream(string path, int page = 1)
    {
      var extension = Path.GetExtension(path).ToLower();
      // The extension check ignores case, so "scan.TIF" with page 2 becomes "scan_page_2.png" in
      // the same folder.
      if (extension == ".tif" || extension == ".tiff")
      {
        path = GetConvertedTiffPath(fileSystem, path, page);
      }

      var stream = fileSystem.GetStream(path);
      var filename = Path.GetFileName(path);
      var mediaType = MimeTypeHelper.Get(Path.GetExtension(path));
      if (mediaType == "application/octet-stream")
      {
        // Because this MIME type is not viewable in browser we set avaliable much more weak MIME type.
        mediaType = "text/*";
      }

      return new BrowserViewableMediaStream(path, filename, stream, mediaType);
    }

    private string GetConvertedTiffPath(IFileSystem fileSystem, string path, int page)
    {
      var name = Path.GetFileNameWithoutExtension(path);
      var newName = $"{name}_page_{page}.png";
      var newPath = Path.Combine(Path.GetDirectoryName(path), newName);
      // An existing PNG is reused, so each page is converted only while its PNG file is absent.
      if (!fileSystem.FileExists(newPath))
      {
        using var fileStream = System.IO.File.OpenRead(path);
        var (newStream, _) = mediaConverter.Convert(fileStream, "image/tiff", page);
        using (var newFileStream = System.IO.File.OpenWrite(newPath))
        {
          newStream.CopyTo(newFileStream);
        }
        newStream.Dispose();
      }

      return newPath;
    }

    public ConvertedMediaFilesCache(MediaConverter mediaConverter, IFileSystem fileSystem)
    {
      this.mediaConverter = mediaConverter;
      this.fileSystem = fileSystem;
    }
  }
}
