/*
 * Records entity history. Each Register method first skips owners already marked removed, then
 * snapshots what it needs into a request object while the change happens. Writing the HistoryItem
 * is deferred until the current transaction has completed. The deferred action resolves its
 * services from the provider it is given and runs under the user sid captured at registration.
 * Because requests keep only an id and a type, not entity instances, the owner is loaded again by
 * those. GetFieldType maps a field's CLR type to the stored value kind that is later used to
 * deserialize and display the value.
 */
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class HistoryDataService : IHistoryDataService
    {
        /// <summary>
        /// Lookup is by exact type. Among nullable types only int? and DateTimeOffset? are listed,
        /// so a field typed long?, for example, misses here and GetFieldType throws for it.
        /// </summary>
        private static readonly Dictionary<Type, HistoryItemValueType> valueTypeMap = new()
        {
            { typeof(byte), HistoryItemValueType.Byte },
            { typeof(short), HistoryItemValueType.Int16 },
            { typeof(int), HistoryItemValueType.Int32 },
            { typeof(int?), HistoryItemValueType.Int32Nullable },
            { typeof(long), HistoryItemValueType.Int64 },
            { typeof(ushort), HistoryItemValueType.UInt16 },
            { typeof(uint), HistoryItemValueType.UInt32 },
            { typeof(ulong), HistoryItemValueType.UInt64 },
            { typeof(float), HistoryItemValueType.Single },
            { typeof(double), HistoryItemValueType.Double },
            { typeof(decimal), HistoryItemValueType.Decimal },
            { typeof(DateTime), HistoryItemValueType.DateTime },
            { typeof(DateTimeOffset), HistoryItemValueType.DateTimeOffset },
            { typeof(DateTimeOffset?), HistoryItemValueType.DateTimeOffsetNullable },
            { typeof(TimeSpan), HistoryItemValueType.TimeSpan },
            { typeof(Guid), HistoryItemValueType.Guid },
            { typeof(byte[]), HistoryItemValueType.ByteArray },
            { typeof(string), HistoryItemValueType.String },
            { typeof(bool), HistoryItemValueType.Boolean }
        };

        private readonly IAfterTransactionExecutor afterTransactionExecutor;
        private readonly ICurrentUserProvider userProvider;
        private readonly IDateTimeOffsetProvider timeProvider;

        public HistoryDataService(IAfterTransactionExecutor afterTransactionExecutor, ICurrentUserProvider userProvider, IDateTimeOffsetProvider timeProvider)
        {
            this.afterTransactionExecutor = afterTransactionExecutor;
            this.userProvider = userProvider;
            this.timeProvider = timeProvider;
        }

        /// <summary>
        /// Creation entries carry no field name, field type or values; only the owner, time and
        /// author are set.
        /// </summary>
        public void RegisterCreateEntity(IHistoryOwner historyOwner)
        {
            if (historyOwner.IsRemoved)
            {
                return;
            }

            var request = new CreateEntityRequest(historyOwner, timeProvider.Now);
            RegisterHistoryAfterTransactionCompleted(request, (innerOwner, user, _) =>
            {
                // The timestamp is read again when the deferred action runs, after the
                // transaction, instead of being taken from the request.
                var historyItem = new HistoryItem
                {
                    ItemType = HistoryItemType.Create,
                    Owner = innerOwner,
                    TimeStamp = timeProvider.Now,
                    Author = user
                };
            });
        }

        public void RegisterChangeValue(IHistoryOwner historyOwner, FieldInfo field, object? oldValue, object? newValue)
        {
            if (historyOwner.IsRemoved)
            {
                return;
            }

            // Both values are serialized now, while the old and new state are at hand, so later
            // changes to those objects cannot alter the entry.
            var oldValueSerialized = HistorySerializer.SerializeValue(field, oldValue);
            var newValueSerialized = HistorySerializer.SerializeValue(field, newValue);
            var request = new ChangeValueRequest(historyOwner, field, oldValueSerialized, newValueSerialized, timeProvider.Now);
            RegisterHistoryAfterTransactionCompleted(request, (innerOwner, user, innerRequest) =>
            {
                var innerField = innerRequest.FieldInfo;
                var historyItem = new HistoryItem
                {
                    ItemType = HistoryItemType.ChangeValue,
                    Owner = innerOwner,
                    TimeStamp = timeProvider.Now,
                    Author = user,
                    FieldName = innerField.Name,
                    FieldType = GetFieldType(innerField),
                    Value = innerRequest.NewValue,
                    OldValue = innerRequest.OldValue
                };
            });
        }

        public void RegisterAddToCollection(IHistoryOwner historyOwner, FieldInfo field, IEntity? value)
        {
            if (historyOwner.IsRemoved)
            {
                return;
            }

            // Only DORSANEXDomainObject items are logged; other items and null are skipped.
            if (value is not DORSANEXDomainObject domainObject)
            {
                return;
            }

            // Only the added item's id and type are kept. The item is reloaded and serialized
            // inside the deferred action, so the entry reflects the item as it stands after the
            // transaction.
            var request = new AddToCollectionRequest(historyOwner, field, domainObject, timeProvider.Now);
            RegisterHistoryAfterTransactionCompleted(request, (innerOwner, user, innerRequest) =>
            {
                var innerField = innerRequest.FieldInfo;
                // If the item is not found after the transaction, GetDomainObject returns null,
                // and that null is what gets serialized.
                var innerValue = innerRequest.Value.GetDomainObject();
                var value = HistorySerializer.SerializeValue(innerField, innerValue);
                var historyItem = new HistoryItem
                {
                    ItemType = HistoryItemType.AddToCollection,
                    Owner = innerOwner,
                    TimeStamp = timeProvider.Now,
                    Author = user,
                    FieldName = innerField.Name,
                    FieldType = GetFieldType(innerField),
                    Value = value
                };
            });
        }

        public void RegisterRemoveFromCollection(IHistoryOwner historyOwner, FieldInfo field, IEntity? value)
        {
            if (historyOwner.IsRemoved)
            {
                return;
            }

            if (value is not DORSANEXDomainObject domainObject)
            {
                return;
            }

            // Unlike additions, the removed item is serialized right away, and only the resulting
            // string is carried into the deferred action.
            var serializedValue = HistorySerializer.SerializeValue(field, domainObject);
            var request = new RemoveFromCollectionRequest(historyOwner, field, serializedValue, timeProvider.Now);
            RegisterHistoryAfterTransactionCompleted(request, (innerOwner, user, innerRequest) =>
            {
                var innerField = innerRequest.FieldInfo;
                var historyItem = new HistoryItem
                {
                    ItemType = HistoryItemType.RemoveFromCollection,
                    Owner = innerOwner,
                    TimeStamp = timeProvider.Now,
                    Author = user,
                    FieldName = innerField.Name,
                    FieldType = GetFieldType(innerField),
                    Value = innerRequest.Value
                };
            });
        }

        /// <summary>
        /// A clear is recorded as a single entry using the RemoveFromCollection item type with no
        /// Value, not as one entry per removed item.
        /// </summary>
        public void RegisterClearCollection(IHistoryOwner historyOwner, FieldInfo field)
        {
            if (historyOwner.IsRemoved)
            {
                return;
            }

            var request = new ClearCollectionRequest(historyOwner, field, timeProvider.Now);
            RegisterHistoryAfterTransactionCompleted(request, (innerOwner, user, innerRequest) =>
            {
                var innerField = innerRequest.FieldInfo;
                var historyItem = new HistoryItem
                {
                    ItemType = HistoryItemType.RemoveFromCollection,
                    Owner = innerOwner,
                    TimeStamp = timeProvider.Now,
                    Author = user,
                    FieldName = innerField.Name,
                    FieldType = GetFieldType(innerField),
                };
            });
        }

        /// <summary>
        /// Keeps only the id and runtime type so the entity can be looked up again in another
        /// session; throws for anything that is not a DORSANEXDomainObject.
        /// </summary>
        private static EntityInfo GetEntityInfo<TOwner>(TOwner owner)
            where TOwner : IEntity
        {
            if (owner is not DORSANEXDomainObject domainObject)
            {
                throw new NotSupportedException();
            }

            var type = domainObject.GetType();
            return new(domainObject.Id, type);
        }

        private void RegisterHistoryAfterTransactionCompleted<TRequest>(TRequest request, Action<IHistoryOwner, User, TRequest> action)
            where TRequest : HistoryRequest
        {
            // The sid is read at registration time and falls back to User.SystemUser when no
            // current user sid is available. The deferred work later runs under this sid.
            var userSid = userProvider.GetCurrentUserSid() ?? User.SystemUser;

            // The request is passed as state and comes back as innerRequest. The command executor
            // and user store are resolved from the provider handed to the callback, not from this
            // instance.
            afterTransactionExecutor.Execute<TRequest>((serviceProvider, innerRequest) =>
            {
                var commandExecutor = serviceProvider.GetRequiredService<ICommonSessionExecutor>();
                var userStore = serviceProvider.GetRequiredService<IUserStore>();

                commandExecutor.Execute(userSid, () =>
                {
                    // If the owner no longer exists or is not an IHistoryOwner after the
                    // transaction, nothing is recorded.
                    if (innerRequest.Owner.GetDomainObject() is not IHistoryOwner innerOwner)
                    {
                        return;
                    }

                    var user = userStore.GetUserBySid<User>(userSid, false);
                    action(innerOwner, user, innerRequest);
                });
            }, request);
        }

        private static HistoryItemValueType GetFieldType(FieldInfo fieldInfo)
        {
            // The underlying property's type is used when one exists; otherwise the field's
            // ValueType is used.
            var type = fieldInfo.UnderlyingProperty?.PropertyType ?? fieldInfo.ValueType;
            // The checks run in order: the exact map, then Entity and EntitySetBase subclasses
            // (both stored as Entity), then enums. For example, an int property gives Int32 and an
            // entity collection gives Entity.
            if (valueTypeMap.TryGetValue(type, out var result))
            {
                return result;
            }

            if (typeof(Entity).IsAssignableFrom(type))
            {
                return HistoryItemValueType.Entity;
            }

            if (typeof(EntitySetBase).IsAssignableFrom(type))
            {
                return HistoryItemValueType.Entity;
            }

            if (type.IsEnum)
            {
                return HistoryItemValueType.Enum;
            }

            // Any other type throws. All Register callers reach this method only inside their
            // deferred actions, so the exception surfaces after the transaction.
            throw new NotSupportedException($"Type {type} does not supported");
        }

        /// <summary>
        /// Base snapshot for each deferred history write. The constructor calls GetEntityInfo, so a
        /// Register call whose owner is not a DORSANEXDomainObject throws at once, before anything
        /// is queued. Domain is taken from Domain.Demand() at construction time.
        /// </summary>
        private abstract class HistoryRequest
        {
            protected HistoryRequest(IHistoryOwner owner, DateTimeOffset now)
            {
                Owner = GetEntityInfo(owner);
                TimeStamp = now;
                Domain = Domain.Demand();
            }

            public EntityInfo Owner { get; }
            public Domain Domain { get; }
            public DateTimeOffset TimeStamp { get; }
        }

        private class CreateEntityRequest : HistoryRequest
        {
            public CreateEntityRequest(IHistoryOwner owner, DateTimeOffset now)
                : base(owner, now)
            {
            }
        }

        private class ChangeValueRequest : HistoryRequest
        {
            public ChangeValueRequest(IHistoryOwner owner, FieldInfo fieldInfo, string? oldValue, string? newValue, DateTimeOffset now)
                : base(owner, now)
            {
                OldValue = oldValue;
                NewValue = newValue;
                FieldInfo = fieldInfo;
            }

            public string? OldValue { get; }
            public string? NewValue { get; }
            public FieldInfo FieldInfo { get; }
        }

        /// <summary>
        /// Holds the added item only as an id and type, through GetEntityInfo, so it can be
        /// reloaded after the transaction.
        /// </summary>
        private class AddToCollectionRequest : HistoryRequest
        {
            public AddToCollectionRequest(
                IHistoryOwner owner,
                FieldInfo field,
                DORSANEXDomainObject value,
                DateTimeOffset now)
                : base(owner, now)
            {
                FieldInfo = field;
                Value = GetEntityInfo(value);
            }

            public FieldInfo FieldInfo { get; }
            public EntityInfo Value { get; }
        }

        /// <summary>
        /// Holds the removed item already serialized, so no reload is needed later.
        /// </summary>
        private class RemoveFromCollectionRequest : HistoryRequest
        {
            public RemoveFromCollectionRequest(
                IHistoryOwner owner,
                FieldInfo field,
                string? value,
                DateTimeOffset now)
                : base(owner, now)
            {
                FieldInfo = field;
                Value = value;
            }

            public FieldInfo FieldInfo { get; }
            public string? Value { get; }
        }

        private class ClearCollectionRequest : HistoryRequest
        {
            public ClearCollectionRequest(
                IHistoryOwner owner,
                FieldInfo field,
                DateTimeOffset now)
                : base(owner, now)
            {
                FieldInfo = field;
            }

            public FieldInfo FieldInfo { get; }
        }

        /// <summary>
        /// Reference to an entity that does not depend on a session: an id plus the runtime type,
        /// resolved again by GetDomainObject.
        /// </summary>
        private class EntityInfo
        {
            public EntityInfo(long id, Type type)
            {
                Id = id;
                Type = type;
            }

            public long Id { get; }
            public Type Type { get; }

            public DORSANEXDomainObject? GetDomainObject()
            {
                // Queryable.OfType is built for the runtime Type by reflection, because the type
                // is only available as a Type value here.
                var ofTypeMethod = typeof(Queryable)
                    .GetMethod(nameof(Queryable.OfType))
                    .MakeGenericMethod(Type);

                var queryable = Query.All(Type);
                // The cast to IQueryable<DORSANEXDomainObject> relies on IQueryable<T> covariance
                // and holds because GetEntityInfo only stores DORSANEXDomainObject types.
                // SingleOrDefault returns null when no row has this id.
                return ((IQueryable<DORSANEXDomainObject>)ofTypeMethod.Invoke(null, new object[] { queryable }))
                    .SingleOrDefault(x => x.Id == Id);
            }
        }
    }
}
