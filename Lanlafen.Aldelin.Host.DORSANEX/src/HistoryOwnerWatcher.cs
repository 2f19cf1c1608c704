/*
 * Receives the ORM's create, property-change and collection events for history owners and forwards
 * each accepted one to IHistoryDataService, with one register call per event kind. Every event
 * first needs HistoryManager.IsHistoryInit on the entity, and all but creation also need
 * IsHistoryField on the field. The watcher keeps no state of its own: the data service captures
 * the change now and writes the history row after the transaction completes.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Connects ORM entity events for history owners to the history data service, passing on only
    /// events that history tracking covers.
    /// </summary>
    public class HistoryOwnerWatcher :
        ICreateWatcher<IHistoryOwner>,
        IEntityWatcher<IHistoryOwner>,
        IPropertyChangeWatcher<IHistoryOwner>,
        IPropertySetChangeWatcher<IHistoryOwner>
    {
        private readonly IHistoryDataService historyDataService;

        public HistoryOwnerWatcher(IHistoryDataService historyDataService)
        {
            // Throwing here makes a missing service fail when the watcher is built rather than on
            // its first event.
            this.historyDataService = historyDataService ?? throw new ArgumentNullException(nameof(historyDataService));
        }

        public void OnEntityCreate(IHistoryOwner entity)
        {
            // Creation is logged only for owners whose history is initialized.
            if (!HistoryManager.IsHistoryInit(entity))
            {
                return;
            }

            historyDataService.RegisterCreateEntity(entity);
        }

        public void OnEntityPropertyChanged(IHistoryOwner entity, FieldInfo fieldInfo, object? oldValue, object? newValue)
        {
            // Only fields that HistoryManager marks as history fields are recorded; the same check
            // guards each collection event below.
            if (!HistoryManager.IsHistoryInit(entity) || !HistoryManager.IsHistoryField(fieldInfo))
            {
                return;
            }

            historyDataService.RegisterChangeValue(entity, fieldInfo, oldValue, newValue);
        }

        public void OnEntityPropertySetAdd(IHistoryOwner entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            if (!HistoryManager.IsHistoryInit(entity) || !HistoryManager.IsHistoryField(fieldInfo))
            {
                return;
            }

            // The data service drops items that are not DORSANEXDomainObject and reloads the added
            // item after the transaction.
            historyDataService.RegisterAddToCollection(entity, fieldInfo, item);
        }

        public void OnEntityPropertySetRemove(IHistoryOwner entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            if (!HistoryManager.IsHistoryInit(entity) || !HistoryManager.IsHistoryField(fieldInfo))
            {
                return;
            }

            // Here the data service serializes the removed item at once instead of reloading it
            // later.
            historyDataService.RegisterRemoveFromCollection(entity, fieldInfo, item);
        }

        public void OnEntityPropertySetClear(IHistoryOwner entity, FieldInfo fieldInfo)
        {
            if (!HistoryManager.IsHistoryInit(entity) || !HistoryManager.IsHistoryField(fieldInfo))
            {
                return;
            }

            // No item is passed, so the data service records the clear as a removal with no value.
            historyDataService.RegisterClearCollection(entity, fieldInfo);
        }
    }
}
