/*
 * Upgrade extension that removes the SeparateDowntimeReasons field from SignalTriggerEntity. The
 * constructor records whether the table and that column both exist, and AddUpgradeHints adds a
 * RemoveFieldHint only in that case, so a database without the column gets no hint.
 */
using System.Collections.Generic;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
  public class SignalTriggerEntityRemoveSeparateDowntimeReasonsUpgradeHandler: DorsanexUpgradeHandlerExtension
  {
    private const string SeparateDowntimeReasonsColumnName = "SeparateDowntimeReasons";
    private readonly bool needUpgrade;

    public SignalTriggerEntityRemoveSeparateDowntimeReasonsUpgradeHandler()
    {
      // ColumnExists is evaluated only when TableExists returns true.
      needUpgrade = UpgradeUtils.TableExists(nameof(SignalTriggerEntity)) 
                  && UpgradeUtils.ColumnExists(nameof(SignalTriggerEntity), SeparateDowntimeReasonsColumnName);
    }

    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
      if (!needUpgrade) {
        return;
      }

      hints.Add(new RemoveFieldHint(typeof(SignalTriggerEntity), SeparateDowntimeReasonsColumnName));
    }
  }
}
