/*
 * During an upgrade, adds a hint removing Server.ChannelType only if that column still exists,
 * checked once when the handler is constructed. After the base upgrade step it gives every Server
 * with a blank host name the loopback address.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
    public class RemoveServerChannelTypeUpgradeHandler : DorsanexUpgradeHandlerExtension
    {
        private const string ChannelTypeColumnName = "ChannelType";
        private readonly bool needUpgrade;
        public override void AddUpgradeHints(ISet<UpgradeHint> hints)
        {
            if(!needUpgrade)
                return;

            hints.Add(new RemoveFieldHint(typeof(Server), ChannelTypeColumnName));
        }

        public RemoveServerChannelTypeUpgradeHandler()
        {
            // Evaluated before AddUpgradeHints runs, so a database without the column gets no
            // removal hint.
            needUpgrade = UpgradeUtils.ColumnExists(nameof(Server), ChannelTypeColumnName);
        }

        public override void OnUpgrade(HostUpgradeContext upgradeContext)
        {
            base.OnUpgrade(upgradeContext);
            using var _ = new IgnoreReadonlyScope();
            foreach (var server in Query.All<Server>())
            {
                // Null, empty and whitespace-only names are replaced; any other value is left as
                // it is.
                if (string.IsNullOrWhiteSpace(server.HostName))
                    server.HostName = "127.0.0.1";
            }
        }
    }
}
