/*
 * Tracker API failure carrying the status code and response body; a null message becomes a default
 * text naming the numeric status, such as HTTP 404.
 */
using System.Net;

namespace Yandex.Messenger.Transport.Infrastructure;

public sealed class TrackerApiException : TransportApiException
{
    public TrackerApiException(
        HttpStatusCode statusCode,
        string message,
        string responseBody,
        System.Exception innerException = null)
        : base(
            message ?? $"Tracker API request failed with HTTP {(int)statusCode}.",
            statusCode,
            responseBody,
            innerException)
    {
    }
}
