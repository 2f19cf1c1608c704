/*
 * Upgrade handler whose CanUpgradeFrom accepts any previous version string.
 */
using Lanlafen.Orm.Upgrade;

namespace DORSANEX.Messenger.Domain;

public class DefaultUpgradeHandler : UpgradeHandler
{
    public override bool CanUpgradeFrom(string oldVersion)
    {
        return true;
    }
}
