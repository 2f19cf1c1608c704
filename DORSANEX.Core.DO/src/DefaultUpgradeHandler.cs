/*
 * Accepts an upgrade from any old version by always returning true.
 */
using Lanlafen.Orm.Upgrade;

namespace DORSANEX.Core.DO;

public class DefaultUpgradeHandler : UpgradeHandler
{
    public override bool CanUpgradeFrom(string oldVersion)
    {
        return true;
    }
}
