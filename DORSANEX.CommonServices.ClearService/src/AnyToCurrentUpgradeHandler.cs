/*
 * Upgrade handler whose CanUpgradeFrom accepts every old version string, whatever its value.
 */
using Lanlafen.Orm.Upgrade;

namespace DORSANEX.CommonServices.ClearService
{
    public class AnyToCurrentUpgradeHandler : UpgradeHandler
    {
        public override bool CanUpgradeFrom(string oldVersion)
        {
            return true;
        }
    }
}
