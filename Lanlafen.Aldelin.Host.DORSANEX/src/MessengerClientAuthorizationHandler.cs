namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Sends the host's requests to the Messenger microservice on behalf of the current user, with a
/// token holding the permissions the user has there.
/// </summary>
public sealed class MessengerClientAuthorizationHandler : DelegatingHandler
{
    private readonly IMicroserviceClient microserviceClient;

    public MessengerClientAuthorizationHandler(IMicroserviceClient microserviceClient)
    {
        this.microserviceClient = microserviceClient;
    }

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        return microserviceClient.HandleImpersonatedRequestAsync(request, r => base.SendAsync(r, cancellationToken), cancellationToken);
    }
}
