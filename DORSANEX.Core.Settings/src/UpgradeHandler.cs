/*
 * Reports every old version string as upgradable by returning true unconditionally.
 */
using Lanlafen.Orm.Upgrade;

namespace DORSANEX.Core.Settings
{
  public class UpgradeHandler : Lanlafen.Orm.Upgrade.UpgradeHandler
  {
    public override bool CanUpgradeFrom(string oldVersion)
    {
      return true;
    }
  }
}
