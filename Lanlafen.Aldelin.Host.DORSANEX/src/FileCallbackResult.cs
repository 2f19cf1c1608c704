using System;
using System.IO;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// A file result whose body the callback writes straight to the response stream, so the file is not
    /// buffered first. The callback may still change the headers before it writes.
    /// </summary>
    public class FileCallbackResult : FileResult
    {
        private readonly Action<Stream, ActionContext> callback;

        public FileCallbackResult(MediaTypeHeaderValue contentType, string fileDownloadName, Action<Stream, ActionContext> callback)
            : base(contentType?.ToString())
        {
            this.callback = callback ?? throw new ArgumentNullException(nameof(callback));
            FileDownloadName = fileDownloadName;
        }

        public override Task ExecuteResultAsync(ActionContext context)
        {
            var response = context.HttpContext.Response;
            response.ContentType = ContentType;
            if (!string.IsNullOrEmpty(FileDownloadName))
            {
                var contentDisposition = new Microsoft.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
                contentDisposition.SetHttpFileName(FileDownloadName);
                response.Headers.ContentDisposition = contentDisposition.ToString();
            }

            callback(response.Body, context);
            return Task.CompletedTask;
        }
    }
}
