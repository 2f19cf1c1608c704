// Stand-in for Microsoft.Identity.Web.UI's account controller: sign-in challenges the OpenID Connect
// scheme (Lanlafen.Aldelin.Host.Security registers it through AddMicrosoftIdentityWebApp); sign-out ends the cookie and the
// OpenID Connect sessions.
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Microsoft.Identity.Web.UI.Areas.MicrosoftIdentity.Controllers;

[AllowAnonymous]
[Area("MicrosoftIdentity")]
[Route("[area]/[controller]/[action]")]
public class AccountController : Controller
{
  [HttpGet("{scheme?}")]
  public IActionResult SignIn([FromRoute] string scheme, [FromQuery] string redirectUri)
  {
    scheme ??= OpenIdConnectDefaults.AuthenticationScheme;
    var redirect = !string.IsNullOrEmpty(redirectUri) && Url.IsLocalUrl(redirectUri) ? redirectUri : Url.Content("~/");
    return Challenge(new Microsoft.AspNetCore.Authentication.AuthenticationProperties { RedirectUri = redirect }, scheme);
  }

  [HttpGet("{scheme?}")]
  public IActionResult SignOut([FromRoute] string scheme)
  {
    scheme ??= OpenIdConnectDefaults.AuthenticationScheme;
    return SignOut(new Microsoft.AspNetCore.Authentication.AuthenticationProperties { RedirectUri = Url.Content("~/") },
      CookieAuthenticationDefaults.AuthenticationScheme, scheme);
  }
}
