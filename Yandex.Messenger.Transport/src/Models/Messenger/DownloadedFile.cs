/*
 * Wraps a downloaded HTTP response body as a stream and reads its content type, length and file
 * name from the content headers once, at construction. The instance owns both the stream and the
 * response. Dispose and DisposeAsync release the stream first and then the response, and a flag
 * makes later calls do nothing.
 */
using System.Net.Http.Headers;

namespace Yandex.Messenger.Transport.Models.Messenger;

public sealed class DownloadedFile : IDisposable, IAsyncDisposable
{
    /// <summary>
    /// Kept only so that disposal can release the response together with the stream.
    /// </summary>
    private readonly HttpResponseMessage response;
    private bool disposed;

    internal DownloadedFile(
        HttpResponseMessage response,
        Stream content)
    {
        this.response = response;
        Content = content;
        
        // The header values are copied into properties here, so they stay readable after disposal.
        var contentHeaders = response.Content.Headers;
        ContentType = contentHeaders.ContentType?.MediaType;
        ContentLength = contentHeaders.ContentLength;
        FileName = ReadFileName(contentHeaders.ContentDisposition);
    }
    
    public Stream Content { get; }

    public string? ContentType { get; }
    
    public long? ContentLength { get; }

    public string? FileName { get; }
    
    public void Dispose()
    {
        if (this.disposed)
            return;
        Content.Dispose();
        response.Dispose();
        this.disposed = true;
        GC.SuppressFinalize(this);
    }

    public async ValueTask DisposeAsync()
    {
        if (this.disposed)
            return;
        await Content.DisposeAsync().ConfigureAwait(false);
        response.Dispose();
        this.disposed = true;
        GC.SuppressFinalize(this);
    }
    
    private static string? ReadFileName(ContentDispositionHeaderValue? contentDisposition)
    {
        if (contentDisposition == null)
            return null;

        // The filename* value is preferred; surrounding quotes are trimmed only from the plain
        // value, so a plain "report.pdf" in quotes becomes report.pdf.
        var fileName = contentDisposition.FileNameStar ?? contentDisposition.FileName?.Trim('"');
        return fileName;
    }
}
