/*
 * Exposes an authorized HTTP API under api/IdentityProvider that passes every call unchanged to
 * the injected IdentityProviderService. The calls cover grid paging, reading, creating, updating
 * and deleting providers, token info, token generation and revocation, and SSO settings. The
 * controller keeps no state besides the service reference, so any validation or persistence
 * happens in the service.
 */
namespace Lanlafen.Aldelin.Host.Security;

using global::DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Lanlafen.Aldelin.Host.Security.Authentication;
using Lanlafen.Aldelin.Host.Security.IdentityProviders;


/// <summary>
/// The attribute is on the class, so every action below needs an authenticated caller before the
/// service is reached.
/// </summary>
[Authorize]
[Route("api/[controller]")]
public class IdentityProviderController : ControllerBase
{
  private readonly IdentityProviderService identityProviderService;

  [HttpPost("grid")]
  public GridRequestResult<IdentityProviderGridDto> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
  {
    return identityProviderService.GetGrid(gridRequestOptions);
  }

  [HttpGet("{id}")]
  public IdentityProviderDto Get(long id)
  {
    return identityProviderService.Get(id);
  }

  [HttpPost("create")]
  public IdentityProviderDto Create([FromBody] IdentityProviderUpdateDto identityProviderDto)
  {
    return identityProviderService.Create(identityProviderDto);
  }

  [HttpPost("update")]
  public IdentityProviderDto Update([FromBody] IdentityProviderUpdateDto dto)
  {
    return identityProviderService.Update(dto);
  }

  /// <summary>
  /// Delete and token revocation are POST routes with the id in the path; no HTTP DELETE verb is
  /// mapped.
  /// </summary>
  [HttpPost("{id}/delete")]
  public void Delete(long id)
  {
    identityProviderService.Delete(id);
  }

  [HttpGet("{id}/tokenInfo")]
  public IdentityProviderTokenDto GetTokenInfo(long id)
  {
    return identityProviderService.GetTokenInfo(id);
  }

  /// <summary>
  /// The generated token comes back as a plain string response body from a GET request.
  /// </summary>
  [HttpGet("{id}/generateToken")]
  public string GenerateToken(long id)
  {
    return identityProviderService.GenerateToken(id);
  }

  [HttpPost("{id}/revokeToken")]
  public void RevokeToken(long id)
  {
    identityProviderService.RevokeToken(id);
  }

  [HttpGet("{id}/sso")]
  public MicrosoftIdentitySettingsDto GetSsoSettings(long id)
  {
    return identityProviderService.GetSsoSettings(id);
  }

  /// <summary>
  /// The provider id comes from the route and the settings come from the request body.
  /// </summary>
  [HttpPost("{id}/sso")]
  public void SaveSsoSettings(long id, [FromBody] MicrosoftIdentitySettingsDto settings)
  {
    identityProviderService.SaveSsoSetting(id, settings);
  }

  public IdentityProviderController(IdentityProviderService identityProviderService)
  {
    this.identityProviderService = identityProviderService;
  }
}
