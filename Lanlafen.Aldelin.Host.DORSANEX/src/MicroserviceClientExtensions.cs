/*
 * Adds SendAsync overloads that send through the client's impersonation pipeline and report
 * HttpRequestException as MicroserviceIsUnavailableException; one uses a fresh default client, the
 * other an HttpClient supplied by the caller.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class MicroserviceClientExtensions
{ 
  public static Task<HttpResponseMessage> SendAsync(this IMicroserviceClient client, HttpRequestMessage request, CancellationToken cancellationToken)
  {
    return client.HandleImpersonatedRequestAsync(request, async r =>
    {
      var httpClient = client.CreateDefaultHttpClient();
      
      try
      {
        // request is the same object the pipeline has already stamped with token and headers, so
        // sending it rather than r sends the prepared message.
        return await httpClient.SendAsync(request, cancellationToken);
      }
      catch (HttpRequestException e)
      {
        throw new MicroserviceIsUnavailableException(e);
      }
    }, cancellationToken);
  }
  
  public static Task<HttpResponseMessage> SendAsync(this IMicroserviceClient client, HttpRequestMessage request, HttpClient httpClient, CancellationToken cancellationToken)
  {
    return client.HandleImpersonatedRequestAsync(request, async r =>
    {
      try
      {
        // Cancellation and timeouts are not mapped and surface as TaskCanceledException.
        return await httpClient.SendAsync(request, cancellationToken);
      }
      catch (HttpRequestException e)
      {
        throw new MicroserviceIsUnavailableException(e);
      }
    }, cancellationToken);
  }
}
