/*
 * Exposes a readable stream as HTTP request content and copies it from its current position.
 * Nothing here disposes the wrapped stream, so ownership stays with the caller, who must keep it
 * open while the content is sent.
 */
using System;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Yandex.Messenger.Transport.Infrastructure;

internal sealed class NonDisposingStreamContent : HttpContent
{
    private readonly Stream _stream;

    public NonDisposingStreamContent(Stream stream)
    {
        if (stream is null || !stream.CanRead)
        {
            throw new ArgumentException("Content must be readable.", nameof(stream));
        }

        _stream = stream;
    }

    protected override Task SerializeToStreamAsync(
        Stream stream,
        TransportContext? context)
        => _stream.CopyToAsync(stream);

    protected override Task SerializeToStreamAsync(
        Stream stream,
        TransportContext? context,
        CancellationToken cancellationToken)
        => _stream.CopyToAsync(stream, cancellationToken);

    protected override bool TryComputeLength(out long length)
    {
        if (_stream.CanSeek)
        {
            // Length counts only unread bytes: length 1000 at position 400 gives 600, and a
            // position past the end gives 0.
            length = Math.Max(0, _stream.Length - _stream.Position);
            return true;
        }

        // False means no length is known before sending.
        length = 0;
        return false;
    }
}
