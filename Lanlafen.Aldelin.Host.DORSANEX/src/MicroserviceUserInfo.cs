/*
 * Holds a user's SID and id, both settable only in a constructor; the SID-only constructor leaves
 * Id at 0.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MicroserviceUserInfo
{
    public MicroserviceUserInfo(UserThinModel user)
    {
        Sid = user.SID;
        Id = user.Id;
    }

    public MicroserviceUserInfo(string  sid)
    {
        Sid = sid;
    }

    public string Sid { get; private set; }
    public long Id { get; private set; }
}
