/*
 * Adds a discriminator column to history items and fills it in. The constructor records whether
 * HistoryItem still lacks the ItemType column, and OnUpgrade does nothing unless it does. When it
 * runs, OnUpgrade looks up the model type ids of HistoryItem and its four subtypes. It then issues
 * one bulk update that sets each row's ItemType from its current TypeId and sets every row's
 * TypeId to the base HistoryItem type.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class HistoryItemUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    private readonly bool needUpgrade;

    /// <summary>
    /// Needs a current session that is DomainBound: otherwise the as-cast yields null and reading
    /// Domain throws.
    /// </summary>
    private static int GetEntityTypeId<T>()
        where T : Entity
    {
        var domain = (Session.Current as DomainBound)!.Domain;
        var type = domain.Model.Types[typeof(T)];
        return type.TypeId;
    }

    public override void OnUpgrade(HostUpgradeContext upgradeContext)
    {
        base.OnUpgrade(upgradeContext);
        if (!needUpgrade) {
            return;
        }
        
        var historyItemTypeId = GetEntityTypeId<HistoryItem>();
        var changeItemTypeId = GetEntityTypeId<ChangeValueHistoryItem>();
        var clearCollectionItemTypeId = GetEntityTypeId<ClearCollectionHistoryItem>();
        var addToCollectionItemTypeId = GetEntityTypeId<AddToCollectionHistoryItem>();
        var removeFromCollectionItemTypeId = GetEntityTypeId<RemoveFromCollectionHistoryItem>();
        // A row whose TypeId equals AddToCollectionHistoryItem's id gets ItemType AddToCollection.
        // A TypeId matching none of the four subtypes falls through to Create. In both cases the
        // row's TypeId is then set to HistoryItem's id.
        Query.All<HistoryItem>()
            .Set(item => item.ItemType, item => item.TypeId == changeItemTypeId
                ? HistoryItemType.ChangeValue
                : item.TypeId == clearCollectionItemTypeId
                    ? HistoryItemType.ClearCollection
                    : item.TypeId == addToCollectionItemTypeId
                        ? HistoryItemType.AddToCollection
                        : item.TypeId == removeFromCollectionItemTypeId
                            ? HistoryItemType.RemoveFromCollection
                            : HistoryItemType.Create)
            .Set(item => item.TypeId, item => historyItemTypeId)
            .Update();
    }
    
    public HistoryItemUpgradeHandler()
    {
        if (!UpgradeUtils.ColumnExists(nameof(HistoryItem), nameof(HistoryItem.ItemType))) {
            needUpgrade = true;
        }
    }
}
