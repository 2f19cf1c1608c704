/*
 * Records entity history: creation, a field change with old and new values, and additions to,
 * removals from and clearing of collection fields. Each record is tied to a history owner and,
 * except creation, to field metadata.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IHistoryDataService
{
    void RegisterCreateEntity(IHistoryOwner historyOwner);
    void RegisterChangeValue(IHistoryOwner historyOwner, FieldInfo field, object oldValue, object newValue);
    void RegisterAddToCollection(IHistoryOwner historyOwner, FieldInfo field, IEntity value);
    void RegisterRemoveFromCollection(IHistoryOwner historyOwner, FieldInfo field, IEntity value);
    void RegisterClearCollection(IHistoryOwner historyOwner, FieldInfo field);
}
