/*
 * Client settings: a required token, a base address with a default, and an optional request
 * timeout.
 */
using System;

namespace Yandex.Messenger.Transport.Models.Messenger;

public sealed record YandexBotClientOptions
{
    public required string Token { get; init; }

    public Uri BaseAddress { get; init; } = new Uri("https://botapi.messenger.yandex.net/");

    public TimeSpan? RequestTimeout { get; init; }

    public void Validate()
    {
        if (RequestTimeout.HasValue)
        {
            // An unset timeout passes, while zero or negative ticks throw.
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(RequestTimeout.Value.Ticks, nameof(RequestTimeout));
        }
    }
}
