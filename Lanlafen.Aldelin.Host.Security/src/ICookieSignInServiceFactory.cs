/*
 * Produces a CookieSignInService instance.
 */
namespace Lanlafen.Aldelin.Host.Security;

public interface ICookieSignInServiceFactory
{
    CookieSignInService Get();
}
