/*
 * Gives the media type, page count and a browser-viewable stream for media identified by an id and
 * a MediaSource. A stored media file resolves to its storage file path and is served through the
 * converted-files cache. A document link resolves to its Link string and goes to the link media
 * provider, whose async calls are waited on with Result. Each public method resolves the path
 * first, so an unknown source throws NotSupportedException there.
 */
using System;
using System.Net.Http.Headers;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Предоставляет сервис работы с данным медиа потокам (картинки, видео и т.п.).
    /// </summary>
    public class MediaService
    {
        private readonly ILinkMediaProvider linkMediaProvider;
        private readonly IMediaFileStorageDataService mediaFileStorageDataService;
        private readonly IConvertedMediaFilesCache convertedMediaFilesCache;

        public MediaService(
            ILinkMediaProvider linkMediaProvider
            ,IMediaFileStorageDataService mediaFileStorageDataService
            ,IConvertedMediaFilesCache convertedMediaFilesCache
            )
        {
            this.linkMediaProvider = linkMediaProvider;
            this.mediaFileStorageDataService = mediaFileStorageDataService;
            this.convertedMediaFilesCache = convertedMediaFilesCache;
        }

        internal string GetMediaType(long mediaId, MediaSource mediaSource)
        {
            var path = GetPath(mediaId, mediaSource);
            // Stored files get their type from the cache; links go to the provider, which asks the
            // server for http and https links and uses the extension otherwise.
            return mediaSource switch {
                MediaSource.MediaFile => convertedMediaFilesCache.GetMediaType(path),
                MediaSource.DocumentLink => linkMediaProvider.GetMediaTypeAsync(path).Result,
                _ => throw new NotSupportedException($"Media source not supported: {mediaSource}")
            };
        }

        /// <summary>
        /// Получить число страниц в медиа потоке по идентификатору медиа и источника потока.
        /// </summary>
        /// <param name="mediaId">Идентификатор медиа.</param>
        /// <param name="mediaSource">Источник, по которому идентифицируется медиа.</param>
        public int GetPageCount(long mediaId, MediaSource mediaSource)
        {
            var path = GetPath(mediaId, mediaSource);
            return mediaSource switch {
                MediaSource.MediaFile => convertedMediaFilesCache.GetPageCount(path),
                MediaSource.DocumentLink => linkMediaProvider.GetPageCountAsync(path).Result,
                _ => throw new NotSupportedException($"Media source not supported: {mediaSource}")
            };
        }

        /// <summary>
        /// Получить медиа поток по идентификатору медиа и источника потока.
        /// </summary>
        /// <param name="mediaId">Идентификатор медиа.</param>
        /// <param name="mediaSource">Источник, по которому идентифицируется медиа.</param>
        /// <param name="page">Номер страницы. Используется при конвертации tiff многостраничных файлов.</param>
        public BrowserViewableMediaStream
            GetBrowserViewableMediaStream(long mediaId, MediaSource mediaSource, int page)
        {
            var path = GetPath(mediaId, mediaSource);
            // The page number is passed on for both sources; for links it only matters for tiff,
            // which MediaConverter renders as a single png page.
            return mediaSource switch {
                MediaSource.MediaFile => convertedMediaFilesCache.GetViewableStream(path, page),
                MediaSource.DocumentLink => linkMediaProvider.GetBrowserViewableStreamAsync(path, page).Result,
                _ => throw new NotSupportedException($"Media source not supported: {mediaSource}")
            };
        }

        private string GetPath(long mediaId, MediaSource mediaSource)
        {
            return mediaSource switch {
                MediaSource.MediaFile => mediaFileStorageDataService.GetFilePath(Query.SingleOrDefault<MediaFile>(mediaId).Storage),
                MediaSource.DocumentLink => Query.Single<JobDocumentLink>(mediaId).Link,
                _ => throw new NotSupportedException($"Media source not supported: {mediaSource}")
            };
        }
    }
}
