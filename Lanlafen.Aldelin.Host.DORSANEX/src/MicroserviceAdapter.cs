/*
 * Talks to remote microservices over HTTP for the gateway: it fetches their descriptor, pushes a
 * new security token, reads their permission list, asks the messenger service for a bot link, and
 * installs a license through the license service. Each gateway call builds a fresh HttpClient and
 * attaches a JWT carrying ActAsGateway. Transport failures and the two-second timeout become
 * MicroserviceIsUnavailableException. Descriptor reads share permissionsCache, so a permission
 * lookup after a descriptor fetch for the same key needs no request. Scoped dependencies are
 * reached through in-scope executors.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using DORSANEX.Core.DependencyInjection;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.LicenseManagement;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MicroserviceAdapter : IMicroserviceAdapter
{
  private readonly IJwtTokenFactory jwtTokenFactory;
  private readonly IServer server;
  private readonly IInScopeExecutor<IMicroserviceSettingsRepository> microserviceExecutor;
  private readonly IInScopeExecutor<ILicenseManager> licenseManagerExecutor;
  private readonly IInScopeExecutor<ILicenseService> licenseServiceExecutor;
  private const string basePath = "api";
  private const string descriptorPath = basePath + "/" + "ApplicationDescriptor";
  /// <summary>
  /// Permission lists keyed by a URI string. Both the descriptor and the permission lookups write
  /// here, and only GetAvailablePermissionsAsync reads it. Entries are replaced on every successful
  /// fetch and never removed, and when two fetches for one key run at once the last write wins.
  /// </summary>
  private readonly ConcurrentDictionary<string, ApplicationPermissionDescriptor[]> permissionsCache = new ConcurrentDictionary<string, ApplicationPermissionDescriptor[]>();
  /// <summary>
  /// Used by the descriptor, token refresh and permission calls. When it expires, HttpClient raises
  /// TaskCanceledException, which the catch blocks map to MicroserviceIsUnavailableException.
  /// </summary>
  private static readonly TimeSpan requestsTimeout = TimeSpan.FromSeconds(2);
  /// <summary>
  /// Response header that carries the remote version; MicroserviceClient also reads it to refresh
  /// stored settings.
  /// </summary>
  public const string MicroserviceVersionHeader = "Microservice-version";

  public MicroserviceAdapter(IJwtTokenFactory jwtTokenFactory, IServer server, IInScopeExecutor<IMicroserviceSettingsRepository> microserviceExecutor, IInScopeExecutor<ILicenseManager> licenseManagerExecutor, IInScopeExecutor<ILicenseService> licenseServiceExecutor)
  {
    this.jwtTokenFactory = jwtTokenFactory;
    this.server = server;
    this.microserviceExecutor = microserviceExecutor;
    this.licenseManagerExecutor = licenseManagerExecutor;
    this.licenseServiceExecutor = licenseServiceExecutor;
  }
  
  public async Task<MicroserviceDescriptor> GetRemoteMicroserviceSettingsAsync(Uri remoteRootUri, CancellationToken cancellationToken = default)
  {
    var uriBuilder = new UriBuilder(remoteRootUri);
    // The cache key is the root URI as passed in, taken before the path is replaced with the
    // descriptor path.
    var host = uriBuilder.Uri.ToString();
    uriBuilder.Path = descriptorPath;
    var token = jwtTokenFactory.Build(new [] { DORSANEXPermission.ActAsGateway});
    
    using var client = new HttpClient { Timeout = requestsTimeout };
    var request = new HttpRequestMessage(HttpMethod.Get, uriBuilder.Uri);
    token.AddToRequest(request);
    HttpResponseMessage response;
    
    try
    {
      response = await client.SendAsync(request, cancellationToken);
    }
    catch (Exception e) when (e is TaskCanceledException or HttpRequestException)
    {
      // Both timeout and caller cancellation arrive as TaskCanceledException, so a cancelled call
      // is also reported as unavailable.
      throw new MicroserviceIsUnavailableException(e);
    }
    
    if (response.StatusCode == HttpStatusCode.OK)
    {
      var content = await response.Content.ReadAsStringAsync();
      var result = JsonConvert.DeserializeObject<MicroserviceDescriptor>(content);
      // GetValues throws when the header is absent, and SingleOrDefault throws on more than one
      // value, so an OK response must carry the version header exactly once.
      result.Version = response.Headers.GetValues(MicroserviceVersionHeader).SingleOrDefault();
      
      // Seeds the permission cache so that a later GetAvailablePermissionsAsync for this key skips
      // its own request.
      permissionsCache.AddOrUpdate(host, result.AvailablePermissions, (_, __) => result.AvailablePermissions);
      
      return result;
    }
    else
    {
      // Any status other than 200 ends here, including other 2xx codes.
      throw new Exception($"Bad Request ({response.StatusCode})");
    }
  }

  public async Task RefreshMicroserviceSecurityTokenAsync(Uri microserviceRootUri, Guid newSecurityToken, CancellationToken cancellationToken = default)
  {
    var uriBuilder = new UriBuilder(microserviceRootUri);
    uriBuilder.Path = $"{basePath}/Security/RefreshSecurityToken";
    var token = jwtTokenFactory.Build(new [] { DORSANEXPermission.ActAsGateway});
    
    using var client = new HttpClient { Timeout = requestsTimeout };
    var request = new HttpRequestMessage(HttpMethod.Post, uriBuilder.Uri);
    token.AddToRequest(request);
    // Uses the gateway's first listening address; without one the call fails before any request is
    // sent.
    var ipAddress = server.Features.Get<IServerAddressesFeature>()!.Addresses.FirstOrDefault();
    
    if (ipAddress == null)
    {
      throw new InvalidOperationException("Unable to get url configuration");
    }
    
    // Only the scheme and port of that address go into the body, next to the new token.
    var gatewayUri = new Uri(ipAddress);
    
    var content = new StringContent(
      JsonConvert.SerializeObject(new GatewaySecurity() {Port = gatewayUri.Port, Scheme = gatewayUri.Scheme, Token = newSecurityToken}), 
      Encoding.UTF8, 
      "application/json");
    
    request.Content = content;
    HttpResponseMessage response;
    
    try
    {
      response = await client.SendAsync(request, cancellationToken);
    }
    catch (Exception e) when (e is TaskCanceledException or HttpRequestException)
    {
      throw new MicroserviceIsUnavailableException(e);
    }
    
    // A non-200 answer is reported as a generic Exception, not as unavailability.
    if (response.StatusCode != HttpStatusCode.OK)
      throw new Exception($"Bad Request ({response.StatusCode})");
  }

  public async Task<ApplicationPermissionDescriptor[]> GetAvailablePermissionsAsync(Uri remoteUri, CancellationToken cancellationToken = default)
  {
    // Reduces the URI to scheme, host and port, so every path on one service shares a cache entry;
    // for example, a request to any path on port 8080 of a host gets that host's root, ending in a
    // slash, as its key.
    var uriBuilder = new UriBuilder(remoteUri.Scheme, remoteUri.Host, remoteUri.Port);
    var host = uriBuilder.Uri.ToString();
    
    if (!permissionsCache.TryGetValue(host, out var permissions))
    {
      uriBuilder.Path = descriptorPath;
      
      var token = jwtTokenFactory.Build(new [] { DORSANEXPermission.ActAsGateway});
      
      using var client = new HttpClient { Timeout = requestsTimeout };
      var request = new HttpRequestMessage(HttpMethod.Get, uriBuilder.Uri);
      token.AddToRequest(request);
      
      HttpResponseMessage response;
      
      try
      {
        response = await client.SendAsync(request, cancellationToken);
      }
      catch (Exception e) when (e is TaskCanceledException or HttpRequestException)
      {
        throw new MicroserviceIsUnavailableException(e);
      }
      
      // Unlike the descriptor method, this one treats a non-200 status as unavailability.
      if (response.StatusCode != HttpStatusCode.OK)
        throw new MicroserviceIsUnavailableException();
      
      var content = await response.Content.ReadAsStringAsync();
      // A null JSON body falls back to the permission list of a default descriptor.
      permissions = (JsonConvert.DeserializeObject<MicroserviceDescriptor>(content) ?? new MicroserviceDescriptor()).AvailablePermissions;
      
      permissionsCache.AddOrUpdate(host, permissions, (_, __) => permissions);
    }
    
    // Returns a copy, so callers cannot change the cached array.
    return permissions.ToArray();
  }
  
  
  public async Task<string> GetTelegramDeepLinkAsync(string token, CancellationToken cancellationToken = default)
  {
    // Settings are read inside a scope by the fixed name Messenger; if nothing matches, the
    // service counts as unavailable.
    var messengerMicroserviceSettings = microserviceExecutor.ExecuteRead(service => service.GetByName("Messenger"));

    if (messengerMicroserviceSettings == null)
      throw new MicroserviceIsUnavailableException();
    
    var messengerUri = messengerMicroserviceSettings.AsUri();

    var uriBuilder = new UriBuilder(messengerUri)
    {
      Path = $"api/TelegramUserRegistration/GetBotUrl/{token}"
    };
    
    using var httpClient = new HttpClient();
    var request = new HttpRequestMessage(new HttpMethod("GET"), uriBuilder.Uri);

    try
    {
      // The token is inserted into the path as given. The exception thrown for a non-200 status
      // passes through unchanged, since only HttpRequestException is caught.
      var response = await httpClient.SendAsync(request, cancellationToken);
      
      if(response.StatusCode != HttpStatusCode.OK)
        throw new MicroserviceIsUnavailableException();
      
      return await response.Content.ReadAsStringAsync();
    }
    catch (HttpRequestException e)
    {
      throw new MicroserviceIsUnavailableException(e);
    }
  }

  public Task RefreshMicroserviceLicenseAsync(string microserviceName)
  {
    try
    {
      var license = licenseManagerExecutor.ExecuteRead(manager => manager.GetLicenseFile());

      // The install task is returned without being awaited. The catch therefore sees only an
      // HttpRequestException thrown synchronously while reading the license or starting the
      // install; failures inside the returned task reach the caller unchanged.
      return licenseServiceExecutor.ExecuteAsync(service => service.InstallMicroserviceLicenseAsync(microserviceName, license));
    }
    catch (HttpRequestException e)
    {
      throw new MicroserviceIsUnavailableException(e);
    }
  }
  
  /// <summary>
  /// JSON body of the token refresh call, serialised with its property names as declared.
  /// </summary>
  private class GatewaySecurity
  {
    public Guid Token { get; set; }
    public int Port { get; set; }
    public string Scheme { get; set; } = null!;
  }
}
