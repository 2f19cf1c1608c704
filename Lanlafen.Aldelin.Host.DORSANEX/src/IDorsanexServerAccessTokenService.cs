/*
 * Declares creation of a string token for a user SID, with an optional user name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDorsanexServerAccessTokenService
    {
        string CreateToken(string userSid, string userName = null);
    }
}
