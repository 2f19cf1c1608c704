/*
 * Resets stored application access tokens, either for all users or for the user with a given SID.
 */
namespace Lanlafen.Aldelin.Host.Security;

public interface IApplicationAccessTokenStorage
{
    void ResetForAll();

    void ResetForUser(string userSid);
}
