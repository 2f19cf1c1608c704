/*
 * Upgrade extension that registers a ChangeFieldTypeHint for LastEventTimestamp.StateName, marking
 * that field's type as changed for the upgrade.
 */
using System.Collections.Generic;
using Lanlafen.Orm.Upgrade;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class LastEventTimestampStateNameUpgradeHandler : DorsanexUpgradeHandlerExtension
  {
    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
      hints.Add(new ChangeFieldTypeHint(typeof(LastEventTimestamp), nameof(LastEventTimestamp.StateName)));
    }
  }
}
