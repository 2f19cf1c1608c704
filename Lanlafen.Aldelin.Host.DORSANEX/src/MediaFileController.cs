/*
 * Handles upload, download, inline viewing, reordering, editing and grid listing of media files
 * attached to an owner, for authenticated callers. Two route families coexist. The verb-named
 * routes such as addFiles or moveUp work through the media file data service held in a field. The
 * id-first routes such as {id}/moveUp take IMediaFilesService per action through FromServices, and
 * their writes demand ManageReferenceBooks. Uploads read each posted file fully into memory before
 * storing it, and the view routes stream stored data back through a callback while the response is
 * written.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.Grid;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using ILocalizationService = DORSANEX.Core.Localization.ILocalizationService;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class MediaFileController : Controller
    {
        /// <summary>
        /// Backs the verb-named routes and also supplies the raw bytes and streams used by Download
        /// and View.
        /// </summary>
        private readonly IMediaFileDataService mediaFileDataService;

        /// <summary>
        /// Turns a stored media file into the editor model that GetFile returns.
        /// </summary>
        private readonly IMediaFileDataMapper mediaFileDataProvider;
        /// <summary>
        /// Supplies page counts, media types and browser-viewable streams for the getPageCount and
        /// getMediaContent routes.
        /// </summary>
        private readonly MediaService mediaService;
        /// <summary>
        /// Used only to translate the error text shown when a media stream cannot be produced.
        /// </summary>
        private readonly ILocalizationService localizer;

        public MediaFileController(IMediaFileDataService mediaFileDataService, IMediaFileDataMapper mediaFileDataProvider,
            MediaService mediaService, ILocalizationService localizer)
        {
            this.mediaFileDataService = mediaFileDataService;
            this.mediaFileDataProvider = mediaFileDataProvider;
            this.mediaService = mediaService;
            this.localizer = localizer;
        }

        [HttpPost("addFiles/{ownerId}")]
        public async Task<ActionResult> AddFiles(long ownerId)
        {
            // A request without a form, or with a form that holds no files, gets 415 and nothing
            // is stored.
            if (Request.Form?.Files == null || Request.Form.Files.Count < 1)
            {
                return new UnsupportedMediaTypeResult();
            }

            var result = new List<(long id,string name)>();

            foreach (var file in Request.Form.Files)
            {
                // The buffer is sized from the declared file length. ReadExactlyAsync either fills
                // every byte or throws if the stream ends early, so a short upload never reaches
                // CreateMediaFile.
                var data = new byte[file.Length];

                using (var s = file.OpenReadStream())
                {
                    await s.ReadExactlyAsync(data, 0, data.Length);
                }

                // Keeps only the last path segment of the name the client sent, e.g. "scans/a.pdf"
                // becomes "a.pdf".
                var fileName = Path.GetFileName(file.FileName);

                var result1 = mediaFileDataService.CreateMediaFile(ownerId, fileName, data);

                // The response lists, in upload order, the id and FileNameOverride of each record
                // the service created.
                result.Add((result1.Id, result1.FileNameOverride));
            }

            return Request.CreateResponse(HttpStatusCode.Created, result);
        }

        [HttpGet("downloadFile/{mediaFileId}")]
        public FileContentResult DownloadFile(long mediaFileId)
        {
            var model = mediaFileDataService.GetMediaFile(mediaFileId);
            // The content type is looked up from the extension of FileNameOverride, and the same
            // name becomes FileDownloadName, which makes ASP.NET Core send the file as an
            // attachment.
            var fileContentResult = new FileContentResult(mediaFileDataService.GetData(mediaFileId), MimeTypeHelper.Get(Path.GetExtension(model.FileNameOverride)))
            {
                FileDownloadName = Path.GetFileName(model.FileNameOverride)
            };

            return fileContentResult;
        }

        [HttpGet("getFile/{mediaFileId}")]
        public MediaFileEditModel GetFile(long mediaFileId)
        {
            var model = mediaFileDataService.GetMediaFile(mediaFileId);
            return mediaFileDataProvider.MapForEditor(model);
        }

        [HttpPut("updateFile")]
        public long UpdateFile([FromBody] MediaFileEditModel model)
        {
            // Returns the id from the posted model, not one read back from storage.
            mediaFileDataService.UpdateMediaFile(model);
            return model.Id;
        }

        [HttpDelete("deleteFile/{mediaFileId}")]
        public long DeleteFile(long mediaFileId)
        {
            mediaFileDataService.RemoveMediaFile(mediaFileId);
            return mediaFileId;
        }

        /// <summary>
        /// Reordering goes straight to the data service; the id-first moveUp and moveDown routes do
        /// the same through IMediaFilesService.
        /// </summary>
        [HttpPost("moveUp/{mediaFileId}")]
        public void MoveUp(long mediaFileId)
        {
            mediaFileDataService.MoveUp(mediaFileId);
        }

        [HttpPost("moveDown/{mediaFileId}")]
        public void MoveDown(long mediaFileId)
        {
            mediaFileDataService.MoveDown(mediaFileId);
        }

        [HttpGet("getFileList/{ownerId}")]
        public IEnumerable<MediaFileEditModel> GetFileList(long ownerId)
        {
            var files = mediaFileDataService.GetListByOwner(ownerId);
            return files;
        }
       
        /// <summary>
        /// Has the same body as View below; only the route and the way the header is set differ.
        /// </summary>
        [HttpGet("viewFile/{mediaFileId}")]
        public ActionResult ViewFile(long mediaFileId)
        {
            var media = mediaFileDataService.GetMediaFile(mediaFileId);
            var fileStream = mediaFileDataService.GetDataStream(mediaFileId);

            // The MIME type is taken from the data stream's file name, while
            // media.Storage.FileName is what gets handed to FileCallbackResult.
            var mimeType = MimeTypeHelper.Get(Path.GetExtension(fileStream.FileName));
            //This is for .rpt report files that have application/octet-stream mime-type and
            //may not open in browser tab
            if (mimeType == "application/octet-stream")
                mimeType = "text/*";
            // The data stream is opened before the response starts. The callback copies it into
            // the response body, blocks until the copy finishes, and then disposes it.
            return new FileCallbackResult(
                new MediaTypeHeaderValue(mimeType),
                media.Storage.FileName,
                (stream, context) =>
                    {
                        // An inline disposition asks the browser to display the content in the tab
                        // rather than download it, and the file is named by the media file id.
                        context.HttpContext.Response.Headers.ContentDisposition = $"inline; filename={mediaFileId}";
                        fileStream.Stream.CopyToAsync(stream).Wait();
                        fileStream.Stream.Dispose();
                    });
        }

        [HttpGet("getPageCount/{mediaId}/{mediaSource}")]
        public int GetPageCount(long mediaId, MediaSource mediaSource)
        {
            try
            {
                // Any exception is swallowed and reported as zero pages, so a caller gets the same
                // 0 for a failure as for media with no pages.
                return mediaService.GetPageCount(mediaId, mediaSource);
            }
            catch
            {
                return 0;
            }
        }

        [HttpGet("getMediaContent/{mediaId}/{mediaSource}/{pageIndex}")]
        [HttpHead("getMediaContent/{mediaId}/{mediaSource}/{pageIndex}")]
        public FileStreamResult GetMediaContent(long mediaId, MediaSource mediaSource, int pageIndex)
        {
            // Builds a plain-text stream holding the localized fileUploadError message for the
            // exception. A failed conversion therefore still returns a readable body with a
            // success status.
            BrowserViewableMediaStream GetErrorMediaStream(Exception ex)
            {
                var errorText = localizer.Translate("fileUploadError", ex);
                var stream = new MemoryStream(Encoding.UTF8.GetBytes(errorText));
                return new BrowserViewableMediaStream(string.Empty, string.Empty, stream, "text/*");
            }

            // HEAD requests get only the media type with an empty Stream.Null body, and
            // GetBrowserViewableMediaStream is never called for them.
            if (Request.Method == HttpMethods.Head)
            {
                var mediaTypeHead = mediaService.GetMediaType(mediaId, mediaSource);
                if (mediaTypeHead == "application/octet-stream")
                {
                    mediaTypeHead = "text/*";
                }
                return new FileStreamResult(Stream.Null, mediaTypeHead);
            }

            BrowserViewableMediaStream browserViewableMediaStream;
            try
            {
                browserViewableMediaStream = mediaService.GetBrowserViewableMediaStream(mediaId, mediaSource, pageIndex);
            }
            catch (Exception ex)
            {
                browserViewableMediaStream = GetErrorMediaStream(ex);
            }
            
            // FileStreamResult disposes the stream after writing it, whether the stream holds the
            // media or the error text.
            return new FileStreamResult(browserViewableMediaStream.Stream, browserViewableMediaStream.MediaType);
        }
        
        /// <summary>
        /// Requires ManageReferenceBooks, as do Update and Delete below.
        /// </summary>
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("upload/owner/{ownerId}")]
        public async Task<ActionResult> Upload(long ownerId, [FromServices] IMediaFilesService mediaFilesService)
        {
            if (Request.Form?.Files == null || Request.Form.Files.Count < 1)
            {
                return new UnsupportedMediaTypeResult();
            }

            // One input model is shared by all files in the request. OwnerId stays fixed, while
            // FileName and FileData are overwritten before each Add call.
            var model = new MediaFileInputModel
                            {
                                OwnerId = ownerId
                            };

            var result = new List<(long id, string name)>();

            foreach (var file in Request.Form.Files)
            {
                var data = new byte[file.Length];

                using (var s = file.OpenReadStream())
                {
                    await s.ReadExactlyAsync(data, 0, data.Length);

                    model.FileName = Path.GetFileName(file.FileName);
                    model.FileData = data;

                    // Add runs inside the using block, so the upload stream is still open while
                    // the file is stored. The response pairs each new id with the view model's
                    // FileName.
                    var mediaViewModel = mediaFilesService.Add(model);
                    result.Add((mediaViewModel.Id, mediaViewModel.FileName));
                }
            }

            return Request.CreateResponse(HttpStatusCode.Created, result);
        }

        [HttpGet("{id}/get")]
        public MediaFileViewModel Get(long id, [FromServices] IMediaFilesService mediaFilesService)
        {
            return mediaFilesService.Get(id);
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("update")]
        public MediaFileViewModel Update([FromBody] MediaFileInputModel model, [FromServices] IMediaFilesService mediaFilesService)
        {
            return mediaFilesService.Update(model);
        }

        [HttpPost("{id}/moveUp")]
        public void MoveUp(long id, [FromServices] IMediaFilesService mediaFilesService)
        {
            mediaFilesService.MoveUp(id);
        }

        [HttpPost("{id}/moveDown")]
        public void MoveDown(long id, [FromServices] IMediaFilesService mediaFilesService)
        {
            mediaFilesService.MoveDown(id);
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("{id}/delete")]
        public long Delete(long id, [FromServices] IMediaFilesService mediaFilesService)
        {
            return mediaFilesService.Delete(id);
        }

        [HttpGet("{id}/download")]
        public FileContentResult Download(long id, [FromServices] IMediaFilesService mediaFilesService)
        {
            var file = mediaFilesService.Get(id);
            // The file metadata comes from IMediaFilesService, but the bytes come from
            // mediaFileDataService; both lookups use the same id.
            var fileContentResult = new FileContentResult(mediaFileDataService.GetData(id), MimeTypeHelper.Get(Path.GetExtension(file.FileName)))
            {
                FileDownloadName = Path.GetFileName(file.FileName)
            };

            return fileContentResult;
        }

        [HttpGet("{id}/view")]
        public FileCallbackResult View(long id)
        {
            var media = mediaFileDataService.GetMediaFile(id);
            var fileStream = mediaFileDataService.GetDataStream(id);

            var mimeType = MimeTypeHelper.Get(Path.GetExtension(fileStream.FileName));
            //This is for .rpt report files that have application/octet-stream mime-type and
            //may not open in browser tab
            if (mimeType == "application/octet-stream")
                mimeType = "text/*";
            return new FileCallbackResult(
                new MediaTypeHeaderValue(mimeType),
                media.Storage.FileName,
                (stream, context) =>
                    {
                        // Unlike ViewFile, this sets the header by its name string, but the result
                        // is the same inline disposition keyed by the id.
                        context.HttpContext.Response.Headers["Content-Disposition"] = $"inline; filename={id}";
                        fileStream.Stream.CopyToAsync(stream).Wait();
                        fileStream.Stream.Dispose();
                    });
        }

        [HttpPost("grid/owner/{id}")]
        public GridRequestResult<MediaFileViewModel> Grid(long id, [FromBody] GridRequestOptions gridRequestOptions, [FromServices] IMediaFilesService mediaFilesService)
        {
            // The route id is passed as the first GetGrid argument, together with
            // MediaFilesServiceHelper.Renamer and null.
            return mediaFilesService.GetGrid(id, gridRequestOptions, MediaFilesServiceHelper.Renamer, null);
        }

        /// <summary>
        /// Both grid routes below accept MediaFileGridRequestOptions rather than plain
        /// GridRequestOptions, and they leave all filtering to the injected grid service.
        /// </summary>
        [HttpPost("grid")]
        public GridRequestResult<MediaFileEditModel> GetGrid([FromBody] MediaFileGridRequestOptions gridOptions, [FromServices] IMediaFileGridService service)
        {
            return service.GetGrid(gridOptions);
        }
        
        [HttpPost("grid/technology")]
        public GridRequestResult<TechnologyMediaFileGridModel> GetTechnologyGrid([FromBody] MediaFileGridRequestOptions gridOptions, [FromServices] ITechnologyMediaFileGridService service)
        {
            return service.GetGrid(gridOptions);
        }
    }
}
