using System;
using DORSANEX.Core.Gateway;
using DORSANEX.Core.Options;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.VNC.Services;

/// <summary>
/// Exposes the settings-held gateway token and host both to authorization and as gateway options.
/// </summary>
public class GatewaySecurityTokenProvider(VncSettingsService settings) : IGatewaySecurityTokenProvider, IOptionsProvider<GatewayOptions>
{
  public Guid Token => settings.Id;

  public void SetSecurityToken(Guid newGuid)
  {
    settings.Id = newGuid;
  }

  public Guid GetSecurityToken()
  {
    return settings.Id;
  }

  public void Add(GatewayOptions options)
  {
    settings.Initialize(options.Host);
  }

  /// <summary>
  /// Options are always filled in, even when false is returned, so callers should check the result.
  /// </summary>
  public bool TryGet(out GatewayOptions options)
  {
    options = new GatewayOptions
    {
      Host = settings.Host
    };
    return settings.IsInitialized;
  }

  public void Update(GatewayOptions options)
  {
    settings.Host = options.Host;
  }
}
