/*
 * Checks a login using the security service passed in.
 */
namespace Lanlafen.Aldelin.Host.Security;

public interface ILoginValidator
{
    void Validate(string login, ISecurityService securityService);
}
