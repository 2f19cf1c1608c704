/*
 * Forwards requests to microservices as a given user. It resolves the user SID and gets or creates
 * a JWT for each host and user, limited to the permissions that user holds among those the remote
 * service advertises. It then stamps identity and language headers onto the request and hands it
 * to a send function supplied by the caller. Permission lists come from IMicroserviceAdapter and
 * tokens live in IMicroserviceAccessTokenStorage. The version header on each response is used to
 * refresh stored microservice settings.
 */
using System.Net.Http.Headers;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Security;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MicroserviceClient : IMicroserviceClient
{
  private readonly IJwtTokenFactory jwtTokenFactory;
  private readonly IMicroserviceAdapter remoteMicroservice;
  private readonly IMicroserviceAccessTokenStorage accessTokenStorage;
  private readonly IInScopeExecutor<IMicroserviceSettingsService> microserviceExecutor;
  private readonly IHttpClientFactory httpClientFactory;
  private readonly ISecurityPermissionService securityPermissionService;
  private readonly ICurrentUserProvider userProvider;
  private readonly ICommonSessionExecutor commonSessionExecutor;

  public MicroserviceClient(IJwtTokenFactory jwtTokenFactory, IMicroserviceAdapter remoteMicroservice, IMicroserviceAccessTokenStorage accessTokenStorage, IInScopeExecutor<IMicroserviceSettingsService> microserviceExecutor, IHttpClientFactory httpClientFactory, ISecurityPermissionService securityPermissionService, ICurrentUserProvider userProvider, ICommonSessionExecutor commonSessionExecutor)
  {
    this.jwtTokenFactory = jwtTokenFactory;
    this.remoteMicroservice = remoteMicroservice;
    this.accessTokenStorage = accessTokenStorage;
    this.microserviceExecutor = microserviceExecutor;
    this.httpClientFactory = httpClientFactory;
    this.securityPermissionService = securityPermissionService;
    this.userProvider = userProvider;
    this.commonSessionExecutor = commonSessionExecutor;
  }
  
  public async Task<HttpResponseMessage> HandleImpersonatedRequestAsync(HttpRequestMessage originalRequest, Func<HttpRequestMessage, Task<HttpResponseMessage>> microserviceMessageHandler, CancellationToken cancellationToken)
  {
    // Uses the impersonated user's SID when the current session has an impersonation context,
    // otherwise the system user.
    var userIdentifier = Session.Current?.GetImpersonationContext()?.UserSID ?? User.SystemUser;
    return await HandleImpersonatedRequestAsync(userIdentifier, originalRequest, microserviceMessageHandler, cancellationToken);
  }
  
  public async Task<HttpResponseMessage> HandleImpersonatedRequestAsync(string userSid, HttpRequestMessage originalRequest, Func<HttpRequestMessage, Task<HttpResponseMessage>> microserviceMessageHandler, CancellationToken cancellationToken)
  {
    return await HandleImpersonatedRequestInternalAsync(userSid, originalRequest, microserviceMessageHandler, cancellationToken);
  }
  
  private async Task<HttpResponseMessage> HandleImpersonatedRequestInternalAsync(string userSid, HttpRequestMessage originalRequest, Func<HttpRequestMessage, Task<HttpResponseMessage>> microserviceMessageHandler, CancellationToken cancellationToken)
  {
    var remoteUri = originalRequest.RequestUri ?? throw new ArgumentException("Request Uri must be provided", nameof(originalRequest));
    // Same scheme, host and port reduction as the adapter's permission lookup, so token storage
    // and permission cache use matching keys.
    var uriBuilder = new UriBuilder(remoteUri.Scheme, remoteUri.Host, remoteUri.Port);
    var host = uriBuilder.Uri.ToString();

    ApplicationPermissionDescriptor[] remotePermissions = Array.Empty<ApplicationPermissionDescriptor>();
    
    // Permissions are fetched only when no token is stored yet, and before the synchronous session
    // call, because its lambda cannot await. When a token is found, remotePermissions stays empty
    // and unused.
    if (!accessTokenStorage.TryGetToken(host, userSid, out var token))
      remotePermissions = await remoteMicroservice.GetAvailablePermissionsAsync(remoteUri, cancellationToken);
    
    // Runs under a session for userSid; the current user id is read inside it.
    var context = commonSessionExecutor.Execute(userSid, () =>
    {
      var userId = userProvider.GetCurrentUserId();
      
      if (token == null)
      {
        // Keeps only the advertised permissions the user holds; for example, if the service offers
        // A, B and C and the user has A and C, the token carries A and C.
        var permissions = remotePermissions
          .Select(x => x.Key)
          .Where(x => securityPermissionService.IsSubjectHasPermission(userSid, x));
        
        var newToken = jwtTokenFactory.Build(permissions.ToArray());
        // Uses whatever the storage returns for this host and user, not newToken directly.
        token = accessTokenStorage.GetOrAddToken(host, userSid, newToken);
      }
      
      return new ImpersonatedRequestContext(userId, userSid, token);
    });
    
    context.Token.AddToRequest(originalRequest);
    originalRequest.Headers.Add("UserId", context.UserId.ToString());
    originalRequest.Headers.Add("UserSid", context.UserSid.ToString());
    // Replaces any languages set by the caller with the current culture's two-letter code, for
    // example en for an English culture.
    originalRequest.Headers.AcceptLanguage.Clear();
    originalRequest.Headers.AcceptLanguage.Add(new StringWithQualityHeaderValue(LocalizationManager.CurrentCulture.TwoLetterISOLanguageName));

    var response = await microserviceMessageHandler.Invoke(originalRequest);
    // Runs only after the handler returns a response; if the handler throws, the version check is
    // skipped.
    ValidateMicroserviceVersion(remoteUri, response.Headers);

    return response;
  }

  public HttpClient CreateDefaultHttpClient()
  {
    return httpClientFactory.CreateClient();
  }

  public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken = default)
  {
    // Sends through a new factory client under the current session's identity.
    return HandleImpersonatedRequestAsync(request, message => CreateDefaultHttpClient().SendAsync(message, cancellationToken), cancellationToken);
  }
  
  private void ValidateMicroserviceVersion(Uri remoteUri, HttpResponseHeaders headers)
  {
    // A missing header or an unparsable first value leaves settings untouched; for example, 1.4.2
    // leads to a refresh check, while a non-numeric value is ignored.
    if (!headers.TryGetValues(MicroserviceAdapter.MicroserviceVersionHeader, out var serviceVersions))
      return;

    if (!System.Version.TryParse(serviceVersions.FirstOrDefault(), out var newVersion))
      return;
    
    // Passes the full request URI, not the reduced host key.
    microserviceExecutor.Execute(srv => srv.RefreshVersionIfRequired(remoteUri, newVersion));
  }

  /// <summary>
  /// Carries the values produced inside the session back out to the code that edits the request.
  /// </summary>
  private record ImpersonatedRequestContext(long UserId, string UserSid, IToken Token);
}
