/*
 * Decides whether upgrading from a stored version string is allowed, and adds no upgrade hints
 * beyond the base class.
 */
#nullable enable
using Lanlafen.Orm.Upgrade;

namespace Lanlafen.Aldelin.Host.Security;

public class UpgradeHandler : Lanlafen.Orm.Upgrade.UpgradeHandler
{
    private Version oldVersion = new Version(0, 0);

    public override bool CanUpgradeFrom(string? oldVersion)
    {
        if (string.IsNullOrEmpty(oldVersion))
        {
            return true;
        }

        try
        {
            this.oldVersion = Version.Parse(oldVersion);
            // "2.9" gives false, while "3.0" and "3.1.2" give true. An unparsable string falls
            // through to true, as do null and empty.
            return this.oldVersion >= new Version(3, 0);
        }
        catch 
        { }

        return true;
    }

    protected override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        base.AddUpgradeHints(hints);
    }
}
