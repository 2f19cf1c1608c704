/*
 * Common base for the API exceptions. It holds the HTTP status code and the raw response body,
 * which may be null, next to the usual message and inner exception.
 */
using System;
using System.Net;

namespace Yandex.Messenger.Transport.Infrastructure;

public abstract class TransportApiException : Exception
{
    protected TransportApiException(
        string message,
        HttpStatusCode statusCode,
        string responseBody,
        Exception innerException = null)
        : base(message, innerException)
    {
        StatusCode = statusCode;
        ResponseBody = responseBody;
    }

    public HttpStatusCode StatusCode { get; }

    public string ResponseBody { get; }
}
