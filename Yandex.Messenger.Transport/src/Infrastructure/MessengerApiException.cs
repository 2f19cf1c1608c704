/*
 * Messenger Bot API failure that keeps the raw description apart from the exception message.
 */
using System;
using System.Net;

namespace Yandex.Messenger.Transport.Infrastructure;

public sealed class MessengerApiException : TransportApiException
{
    public MessengerApiException(
        HttpStatusCode statusCode,
        string description,
        string responseBody = null,
        Exception innerException = null)
        : base(
            description ?? $"Messenger Bot API request failed with HTTP {(int)statusCode}.",
            statusCode,
            responseBody,
            innerException)
    {
        Description = description;
    }

    /// <summary>
    /// May be null; Message then holds the status-code fallback text instead.
    /// </summary>
    public string Description { get; }
}
