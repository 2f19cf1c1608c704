namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Forwards requests to microservices on behalf of a user.
/// </summary>
public interface IMicroserviceClient
{
  /// <summary>
  /// Impersonates the user of the original request and passes the rewritten request to the given
  /// handler.
  /// </summary>
  Task<HttpResponseMessage> HandleImpersonatedRequestAsync(
    HttpRequestMessage originalRequest,
    Func<HttpRequestMessage, Task<HttpResponseMessage>> microserviceMessageHandler,
    CancellationToken cancellationToken);
  
  /// <summary>
  /// Same as the other overload, but the user is given explicitly by its SID.
  /// </summary>
  Task<HttpResponseMessage> HandleImpersonatedRequestAsync(
    string userSid,
    HttpRequestMessage originalRequest,
    Func<HttpRequestMessage, Task<HttpResponseMessage>> microserviceMessageHandler,
    CancellationToken cancellationToken);

  /// <summary>
  /// Creates an <c>HttpClient</c> with the default name, which is setup in client factory to work with microservices.
  /// </summary>
  HttpClient CreateDefaultHttpClient();

  /// <summary>
  /// Sends a request to a service on behalf of the current user, with the token and headers of
  /// <see cref="HandleImpersonatedRequestAsync(HttpRequestMessage, Func{HttpRequestMessage, Task{HttpResponseMessage}}, CancellationToken)"/>.
  /// </summary>
  Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken = default);
}
