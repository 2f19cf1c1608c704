/*
 * Signs users in and out with local authentication cookies. Signing in first removes the
 * "OpenIdCookie" scheme and then writes a "Cookies" principal built from the user SID. Signing out
 * removes both schemes. The factory returns a new instance on each call.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Lanlafen.Aldelin.Host.Security.Authentication;

namespace Lanlafen.Aldelin.Host.Security
{
  public class CookieSignInServiceFactory : ICookieSignInServiceFactory
  {
    public CookieSignInService Get()
    {
      return new CookieSignInService();
    }
  }

  public class CookieSignInService
  {
    public async Task SignInAsync(HttpContext httpContext, string sid, bool isPersistent)
    {
      // An earlier OpenID cookie is cleared before the local sign-in, so it does not stay next to
      // the new "Cookies" principal.
      await httpContext.SignOutAsync("OpenIdCookie");

      await httpContext.SignInAsync(
        "Cookies", PrincipalFactory.CreatePrincipal(sid, "Cookies"),
        new AuthenticationProperties {IsPersistent = isPersistent});
    }

    public async Task SignOutAsync(HttpContext httpContext)
    {
      await httpContext.SignOutAsync("Cookies");
      await httpContext.SignOutAsync("OpenIdCookie");
    }
  }
}
