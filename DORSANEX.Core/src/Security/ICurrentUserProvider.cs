/*
 * Gives the current user's SID, with a Try variant, and numeric id.
 */
namespace DORSANEX.Core.Security;

public interface ICurrentUserProvider
{
    bool TryGetCurrentUserSid(out string userSid);
    string GetCurrentUserSid();
    long GetCurrentUserId();
}
