/*
 * Serves media to authenticated clients, giving a page count and per-page content streams. HEAD
 * requests return only the content type. Failures while reading content become a localized error
 * text sent as the response body.
 */
using System;
using System.IO;
using System.Text;
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[Authorize]
	[Route("api/[controller]")]
	public class MediafilesController : Controller
	{
		private readonly MediaService mediaService;
		private readonly ILocalizationService localizer;

		/// <summary>
		/// Gets the page count of the media.
		/// </summary>
		[HttpGet("getPageCount/{mediaId}/{mediaSource}")]
		public int GetPageCount(long mediaId, MediaSource mediaSource)
		{
			// Any failure, including unknown media, reports zero pages instead of an error.
			try
			{
				return mediaService.GetPageCount(mediaId, mediaSource);
			}
			catch 
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets the media stream.
		/// </summary>
		[Demand("B853B8C6-C0AD-4A65-BF31-998A0EEB93E9", new[] { "F8F33864-0BBB-471A-8536-0811232B8D7D" })]
		[HttpGet("getMediaContent/{mediaId}/{mediaSource}/{pageIndex}")]
		[HttpHead("getMediaContent/{mediaId}/{mediaSource}/{pageIndex}")]
		public FileStreamResult GetMediaContent(long mediaId, MediaSource mediaSource, int pageIndex)
		{
			// HEAD shares the GET route and answers with an empty stream, so only the media type
			// is looked up and no content is read.
			if (HttpContext.Request.Method == "HEAD")
			{
				var json = mediaService.GetMediaType(mediaId, mediaSource);
				if (json == "application/octet-stream")
				{
					json = "text/*";
				}

				return new FileStreamResult(Stream.Null, json);
			}

			BrowserViewableMediaStream stream;
			try
			{
				stream = mediaService.GetBrowserViewableMediaStream(mediaId, mediaSource, pageIndex);
			}
			catch (Exception ex)
			{
				// The error text is returned through the normal file result, so clients can tell
				// it apart only by its content.
				stream = GetErrorMediaStream(ex);
			}

			return new FileStreamResult(stream.Stream, stream.MediaType);

			//Local functions
			BrowserViewableMediaStream GetErrorMediaStream(Exception ex)
			{
				// The exception is passed as an argument to the FileUploadError message.
				var errorString = localizer.Translate("FileUploadError", ex);
				var result = new MemoryStream(Encoding.UTF8.GetBytes(errorString));
				return new BrowserViewableMediaStream(string.Empty,string.Empty, result, "text/*");
			}
		}
		
		public MediafilesController(MediaService mediaService, ILocalizationService localizer)
		{
			this.mediaService = mediaService;
			this.localizer = localizer;
		}
	}
}
