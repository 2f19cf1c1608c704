using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DORSANEX.Core.Microservice.Middleware;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// A non-success reply of a microservice or server: its status code, and the error body it sent in
/// the services' ExceptionInfo form (null when the body is empty or not that JSON).
/// </summary>
public class ServiceResponseException : Exception
{
    public HttpStatusCode StatusCode { get; }

    public ExceptionInfo ExceptionInfo { get; }

    public ServiceResponseException(HttpStatusCode statusCode, ExceptionInfo exceptionInfo, string message)
        : base(message)
    {
        StatusCode = statusCode;
        ExceptionInfo = exceptionInfo;
    }

    /// <summary>
    /// Reads the reply's body before the response is disposed.
    /// </summary>
    public static async Task<ServiceResponseException> CreateAsync(HttpResponseMessage response)
    {
        var body = response.Content == null ? null : await response.Content.ReadAsStringAsync();
        ExceptionInfo exceptionInfo = null;
        try
        {
            exceptionInfo = string.IsNullOrWhiteSpace(body) ? null : JsonConvert.DeserializeObject<ExceptionInfo>(body);
        }
        catch (JsonException)
        {
        }

        // A body without any of the error fields is no error description.
        if (exceptionInfo is { ExceptionMessage: null, ExceptionType: null, ExceptionGroup: null })
            exceptionInfo = null;

        // Another body (e.g. a validation problem) is shown after the status, so the reply's text comes through.
        var message = exceptionInfo?.ExceptionMessage
            ?? $"{response.RequestMessage?.Method} {response.RequestMessage?.RequestUri} answered {(int)response.StatusCode} {response.ReasonPhrase}.{(string.IsNullOrWhiteSpace(body) ? null : " " + body)}";
        return new ServiceResponseException(response.StatusCode, exceptionInfo, message);
    }
}
