/*
 * Upgrade handler that accepts upgrades from any old version, since CanUpgradeFrom always returns
 * true.
 */
using Lanlafen.Orm.Upgrade;

namespace DORSANEX.Audit.Entities
{
    public class AnyToCurrentUpgradeHandler : UpgradeHandler
    {
        public override bool CanUpgradeFrom(string oldVersion)
        {
            return true;
        }
    }
}
