/*
 * Declares per-path access to converted media: a viewable stream for a page (default 1), the page
 * count and the media type.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IConvertedMediaFilesCache
    {
        BrowserViewableMediaStream GetViewableStream(string path, int page = 1);

        int GetPageCount(string path);

        string GetMediaType(string path);
    }
}
