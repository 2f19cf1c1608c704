/*
 * Async media access by path: one page as a browser-viewable stream, the media type, the page
 * count, or stream and type together.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public interface ILinkMediaProvider
  {
    Task<BrowserViewableMediaStream> GetBrowserViewableStreamAsync(string path, int page);
    Task<string> GetMediaTypeAsync(string path);
    Task<int> GetPageCountAsync(string path);
    Task<MediaInfo> GetStreamAndMediaTypeAsync(string path);
  }
}
