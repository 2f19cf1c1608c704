using DORSANEX.Core;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Предоставляет работу с веб медиа.
    /// </summary>
    public class LinkMediaProvider : ILinkMediaProvider
    {
        /// <summary>
        /// One client serves all instances; the static constructor creates it, so calls reuse it
        /// instead of building a client per request.
        /// </summary>
        private static readonly HttpClient httpClient;
        private readonly IFileSystem fileSystem;
        private readonly MediaConverter mediaConverter;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public LinkMediaProvider(
            IFileSystem fileSystem
            ,MediaConverter mediaConverter
            )
        {
            this.fileSystem = fileSystem;
            this.mediaConverter = mediaConverter;
        }

        /// <summary>
        /// Статический конструктор.
        /// </summary>
        static LinkMediaProvider()
        {
            httpClient = new HttpClient();
        }

        /// <summary>
        /// Получает медиа-поток по пути.
        /// </summary>
        /// <param name="path">Путь к медиа-потоку.</param>
        /// <param name="page">Номер страницы. Используется при конвертации tiff многостраничных файлов.</param>
        public async Task<BrowserViewableMediaStream> GetBrowserViewableStreamAsync(string path, int page)
        {
            var mediaStream = await GetStreamAndMediaTypeAsync(path);
            var (convertedStream, mediaType) = mediaConverter.Convert(mediaStream.Stream, mediaStream.MediaType.MediaType, page);
            return new BrowserViewableMediaStream(path, mediaStream.FileName, convertedStream, mediaType);
        }

        public async Task<string> GetMediaTypeAsync(string path)
        {
            if (IsURL(path))
            {
                // Only the Content-Type media type is returned, and the response is disposed when
                // the method exits.
                using var response = await httpClient.GetAsync(path);
                response.EnsureSuccessStatusCode();
                return response.Content.Headers.ContentType.MediaType;
            }
            else
                return MimeTypeHelper.Get(Path.GetExtension(path));
        }

        public async Task<int> GetPageCountAsync(string path)
        {
            var mediaStream = await GetStreamAndMediaTypeAsync(path);
            // The stream is disposed after counting, whether it came from the network or from the
            // file system.
            using (mediaStream.Stream)
                return mediaConverter.GetPageCount(mediaStream.Stream, mediaStream.MediaType.MediaType);
        }

        public async Task<MediaInfo> GetStreamAndMediaTypeAsync(string path)
        {
            if (IsURL(path))
            {
                var response = await httpClient.GetAsync(path);
                response.EnsureSuccessStatusCode();
                // For links the third argument is null, while the local branch passes the path's
                // file name.
                return new MediaInfo(await response.Content.ReadAsStreamAsync(), response.Content.Headers.ContentType, null);
            }
            else
            {
                var stream = fileSystem.GetStream(path);
                var mimeType = MimeTypeHelper.Get(Path.GetExtension(path));
                return new MediaInfo(stream, new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType), Path.GetFileName(path));
            }
        }

        private bool IsURL(string path)
        {
            // Only absolute http and https URIs count as links; an absolute path such as
            // C:\docs\a.tif parses as a file URI and a relative path fails to parse, so both go to
            // the local branch.
            return Uri.TryCreate(path, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
