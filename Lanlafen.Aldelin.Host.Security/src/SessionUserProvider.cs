/*
 * Reads the current user's SID and id from the impersonation context of the ambient ORM session.
 * When the session or value is missing, TryGetCurrentUserSid returns false with an empty string,
 * and the two getters throw InvalidOperationException.
 */
using System;
using DORSANEX.Core.Security;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  public class SessionUserProvider : ICurrentUserProvider
  {
    public bool TryGetCurrentUserSid(out string userSid)
    {
      string sid = Session.Current?.GetImpersonationContext()?.UserSID;

      if (sid == null)
      {
        userSid = string.Empty;
        return false;
      }

      userSid = sid;
      return true;
    }

    public string GetCurrentUserSid()
    {
      if (!TryGetCurrentUserSid(out string sid))
        throw new InvalidOperationException("Current session is empty or session user is not specified");

      return sid;
    }

    public long GetCurrentUserId()
    {
      long? userId = Session.Current?.GetImpersonationContext()?.UserId;

      if (userId == null)
        throw new InvalidOperationException("Current session is empty or session user is not specified");

      return userId.Value;
    }
  }
}
