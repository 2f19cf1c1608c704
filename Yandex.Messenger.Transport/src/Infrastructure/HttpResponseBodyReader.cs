/*
 * Copies an HTTP body into memory up to a byte cap and decodes it as UTF-8. It returns null for
 * null content, an empty string for a zero cap, and stops early when the stream ends.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Yandex.Messenger.Transport.Infrastructure;

internal static class HttpResponseBodyReader
{
    public const int DefaultMaxErrorBodyBytes = 64 * 1024;

    public static async Task<string> ReadAsStringLimitedAsync(
        HttpContent content,
        CancellationToken cancellationToken,
        int maxBytes = DefaultMaxErrorBodyBytes)
    {
        if (content is null)
        {
            return null;
        }

        if (maxBytes < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(maxBytes), maxBytes, "Value must be non-negative.");
        }

        if (maxBytes == 0)
        {
            return string.Empty;
        }

        await using Stream source = await content
            .ReadAsStreamAsync(cancellationToken)
            .ConfigureAwait(false);

        // Both buffers start at no more than 8192 bytes; with maxBytes 100, both are 100 bytes.
        using var destination = new MemoryStream(Math.Min(maxBytes, 8192));
        var buffer = new byte[Math.Min(maxBytes, 8192)];

        while (destination.Length < maxBytes)
        {
            // Each read asks only for the bytes still allowed, so the total never exceeds maxBytes
            // and any extra body bytes stay unread.
            int remaining = maxBytes - (int)destination.Length;
            int read = await source.ReadAsync(
                buffer.AsMemory(0, Math.Min(buffer.Length, remaining)),
                cancellationToken).ConfigureAwait(false);

            if (read == 0)
            {
                break;
            }

            destination.Write(buffer, 0, read);
        }

        // A multi-byte character cut at the cap decodes as U+FFFD.
        return Encoding.UTF8.GetString(destination.ToArray());
    }
}
