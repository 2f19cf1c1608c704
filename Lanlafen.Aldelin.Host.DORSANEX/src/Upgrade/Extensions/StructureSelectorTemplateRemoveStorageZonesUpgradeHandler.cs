/*
 * Upgrade extension that removes the StorageZones collection of StructureSelectorTemplate. Whether
 * the link table exists decides everything: if it does, one hint removes the link entity type by
 * its full type name and another removes the StorageZones field.
 */
using System.Collections.Generic;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
  public class StructureSelectorTemplateRemoveStorageZonesUpgradeHandler: DorsanexUpgradeHandlerExtension
  {
    private const string StorageZonesColumnName = "StorageZones";
    private readonly bool needUpgrade;

    public StructureSelectorTemplateRemoveStorageZonesUpgradeHandler()
    {
      // Only the link table is checked; the StorageZones column itself is never looked up.
      needUpgrade = UpgradeUtils.TableExists("StructureSelectorTemplate-StorageZones-StorageZone");
    }

    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
      if (!needUpgrade) {
        return;
      }

      hints.Add(new RemoveTypeHint("Lanlafen.Aldelin.Host.DORSANEX.EntitySetItems.StructureSelectorTemplate-StorageZones-StorageZone"));
      hints.Add(new RemoveFieldHint(typeof(StructureSelectorTemplate), StorageZonesColumnName));
    }
  }
}
