/*
 * A signed-in subject as route rules see it: an id and a permission id array that Has searches by
 * exact, case-sensitive match.
 */
using System.Linq;

namespace Lanlafen.Aldelin.Host.Security
{
  public class RouteSubject
  {
    private readonly string sid;
    private readonly string[] permissions;

    public bool Has(string pid)
    {
      return permissions.Contains(pid);
    }

    internal RouteSubject(string sid, string[] permissions)
    {
      this.sid = sid;
      this.permissions = permissions;
    }
  }
}
