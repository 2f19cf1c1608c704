/*
 * Stores one audit entry about a change on an owner that supports history: who made it, when, what
 * kind of change, and optionally which field changed with its new and old values as JSON text.
 * Values are written by HistorySerializer.SerializeValue, and GetValue and GetOldValue turn them
 * back into typed objects using FieldType to choose the target type. FieldName, FieldType, Value
 * and OldValue may all be null for entries that do not concern a single field.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// SingleTable stores every subclass of this root in one table.
    /// </summary>
    [HierarchyRoot(InheritanceSchema.SingleTable)]
    public class HistoryItem : DORSANEXDomainObject
    {
        [Field]
        public required HistoryItemType ItemType { get; init; }

        /// <summary>
        /// Removing a history row leaves its owner, while removing the owner removes its history
        /// rows.
        /// </summary>
        [Field, Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
        public required IHistoryOwner Owner { get; init; }

        [Field]
        public required DateTimeOffset TimeStamp { get; init; }

        /// <summary>
        /// Removing the author user also removes every history row they wrote.
        /// </summary>
        [Field, Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public required User Author { get; init; }

        [Field]
        public string FieldName { get; init; }

        /// <summary>
        /// Null means the entry carries no typed value, so GetValue and GetOldValue return null.
        /// </summary>
        [Field]
        public HistoryItemValueType? FieldType { get; init; }

        /// <summary>
        /// The maximum length allows serialized values of any size, such as large byte arrays or
        /// entity snapshots.
        /// </summary>
        [Field(Length = int.MaxValue)]
        public string Value { get; init; }

        [Field(Length = int.MaxValue)]
        public string OldValue { get; init; }

        /// <summary>
        /// Returns null if either the type tag or the JSON is missing; otherwise DeserializeValue
        /// decodes the JSON, so an Entity tag gives a HistoryEntity snapshot rather than a live
        /// entity.
        /// </summary>
        public object GetValue()
        {
            if (FieldType is null || Value is null)
            {
                return null;
            }

            return HistorySerializer.DeserializeValue(FieldType.Value, Value);
        }

        /// <summary>
        /// Same as GetValue but decodes OldValue; both use the same FieldType, so old and new
        /// values share one type.
        /// </summary>
        public object GetOldValue()
        {
            if (FieldType is null || OldValue is null)
            {
                return null;
            }

            return HistorySerializer.DeserializeValue(FieldType.Value, OldValue);
        }

        public HistoryItem()
        {
        }

        /// <summary>
        /// Used by the ORM when it loads an existing row.
        /// </summary>
        protected HistoryItem(Session session, EntityState state) : base(session, state)
        {
        }

        protected HistoryItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
