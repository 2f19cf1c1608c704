/*
 * Declares persistent history-item entity types built on HistoryItem. CreateEntityHistoryItem
 * derives from it directly, while the change-value, clear-collection, add-to-collection and
 * remove-from-collection items sit under the abstract FieldHistoryItem and FieldValueHistoryItem
 * layers. Each class has three constructors: a parameterless one that passes its own type to
 * base.Initialize, a serialization one, and a session-and-state one that calls no Initialize.
 * Every parameterless constructor guards Initialize with the same try/catch, which reports the
 * failure through InitializationError with that class's type and then rethrows. Base constructors
 * run first, so one creation can make several Initialize calls in a fixed order.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Adds no members of its own. Because it derives from HistoryItem directly, its parameterless
    /// constructor makes the only Initialize call from this file for the object.
    /// </summary>
    [Obsolete("Will be removed in version 6.4. Use HistoryItem instead.")]
    [EntityType]
    public class CreateEntityHistoryItem : HistoryItem
    {
        #region Constructors

        /// <inheritdoc />
        public CreateEntityHistoryItem()
        {
            // Only Initialize sits inside the try. If it throws, the catch reports the exception
            // with this type before passing it on.
            try
            {
                base.Initialize(typeof(CreateEntityHistoryItem));
            } catch (Exception ex) {
                InitializationError(typeof(CreateEntityHistoryItem), ex);
                // A bare throw rethrows the same exception with its stack trace intact, so the
                // caller's new expression fails rather than returning an object whose Initialize
                // did not finish.
                throw;
            }
        }

        /// <inheritdoc />
        protected CreateEntityHistoryItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        
        /// <summary>
        /// Allows to create persistent instance without initialization (to create default instance).
        /// </summary>
        protected CreateEntityHistoryItem(Session session, EntityState state)
            : base(session, state)
        {
        }

        #endregion
    }

    /// <summary>
    /// Abstract class, base for field history items
    /// </summary>
    [Obsolete("Will be removed in version 6.4. Use HistoryItem instead.")]
    [EntityType]
    public abstract class FieldHistoryItem : HistoryItem
    {
        #region Constructors

        /// <inheritdoc />
        protected FieldHistoryItem()
        {
            // Runs after HistoryItem's constructor and before any subclass constructor, so this
            // call with FieldHistoryItem comes first for every field-based item.
            try
            {
                base.Initialize(typeof(FieldHistoryItem));
            }
            catch (Exception ex)
            {
                // The reported type is FieldHistoryItem even when a subclass is being built, so
                // the report names the layer whose Initialize failed.
                InitializationError(typeof(FieldHistoryItem), ex);
                throw;
            }
        }

        /// <inheritdoc />
        protected FieldHistoryItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Allows to create persistent instance without initialization (to create default instance).
        /// </summary>
        protected FieldHistoryItem(Session session, EntityState state) : base(session, state)
        {
        }
        #endregion
    }

    /// <summary>
    /// Abstract class, base for history items of the field values.
    /// </summary>
    [Obsolete("Will be removed in version 6.4. Use HistoryItem instead.")]
    [EntityType]
    public abstract class FieldValueHistoryItem : FieldHistoryItem
    {
        #region Constructors

        /// <inheritdoc />
        protected FieldValueHistoryItem()
        {
            // Reached only if FieldHistoryItem's Initialize succeeded, because a rethrow there
            // ends construction before this constructor body runs.
            try
            {
                base.Initialize(typeof(FieldValueHistoryItem));
            }
            catch (Exception ex)
            {
                // Reported as FieldValueHistoryItem, the middle layer of the chain.
                InitializationError(typeof(FieldValueHistoryItem), ex);
                throw;
            }
        }
        
        /// <inheritdoc />
        protected FieldValueHistoryItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Allows to create persistent instance without initialization (to create default instance).
        /// </summary>
        protected FieldValueHistoryItem(Session session, EntityState state) : base(session, state)
        {
        }

        #endregion
    }

    /// <inheritdoc />
    [Obsolete("Will be removed in version 6.4. Use HistoryItem instead.")]
    [EntityType]
    public class ChangeValueHistoryItem : FieldValueHistoryItem
    {
        #region Constructors

        /// <inheritdoc />
        public ChangeValueHistoryItem()
        {
            // Worked order: new ChangeValueHistoryItem() calls Initialize with FieldHistoryItem,
            // then FieldValueHistoryItem, then ChangeValueHistoryItem, each under its own catch.
            try
            {
                base.Initialize(typeof(ChangeValueHistoryItem));
            } catch (Exception ex) {
                // A failure here is reported once with this type, and the base constructors that
                // already finished are not reported again.
                InitializationError(typeof(ChangeValueHistoryItem), ex);
                throw;
            }
        }

        /// <inheritdoc />
        protected ChangeValueHistoryItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Allows to create persistent instance without initialization (to create default instance).
        /// </summary>
        protected ChangeValueHistoryItem(Session session, EntityState state) : base(session, state)
        {
        }
        #endregion
    }

    /// <inheritdoc />
    [Obsolete("Will be removed in version 6.4. Use HistoryItem instead.")]
    [EntityType]
    public class ClearCollectionHistoryItem : FieldValueHistoryItem
    {
        #region Constructors

        /// <inheritdoc />
        public ClearCollectionHistoryItem()
        {
            // Same pattern as the change-value item, and only the type passed to Initialize and
            // InitializationError differs.
            try
            {
                base.Initialize(typeof(ClearCollectionHistoryItem));
            } catch (Exception ex) {
                InitializationError(typeof(ClearCollectionHistoryItem), ex);
                throw;
            }
        }

        /// <inheritdoc />
        protected ClearCollectionHistoryItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Allows to create persistent instance without initialization (to create default instance).
        /// </summary>
        protected ClearCollectionHistoryItem(Session session, EntityState state) : base(session, state)
        {
        }
        #endregion
    }

    /// <inheritdoc />
    [Obsolete("Will be removed in version 6.4. Use HistoryItem instead.")]
    [EntityType]
    public class AddToCollectionHistoryItem : FieldValueHistoryItem
    {
        #region Constructors

        /// <inheritdoc />
        public AddToCollectionHistoryItem()
        {
            // Third in the chain after the two abstract layers, like its sibling items.
            try
            {
                base.Initialize(typeof(AddToCollectionHistoryItem));
            } catch (Exception ex) {
                InitializationError(typeof(AddToCollectionHistoryItem), ex);
                throw;
            }
        }

        /// <inheritdoc />
        protected AddToCollectionHistoryItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Allows to create persistent instance without initialization (to create default instance).
        /// </summary>
        protected AddToCollectionHistoryItem(Session session, EntityState state) : base(session, state)
        {
        }
        #endregion
    }

    /// <inheritdoc />
    [Obsolete("Will be removed in version 6.4. Use HistoryItem instead.")]
    [EntityType]
    public class RemoveFromCollectionHistoryItem : FieldValueHistoryItem
    {
        #region Constructors

        /// <inheritdoc />
        public RemoveFromCollectionHistoryItem()
        {
            // Follows the same three-step chain, ending with this type.
            try
            {
                base.Initialize(typeof(RemoveFromCollectionHistoryItem));
            } catch (Exception ex) {
                InitializationError(typeof(RemoveFromCollectionHistoryItem), ex);
                throw;
            }
        }

        /// <inheritdoc />
        protected RemoveFromCollectionHistoryItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Allows to create persistent instance without initialization (to create default instance).
        /// </summary>
        protected RemoveFromCollectionHistoryItem(Session session, EntityState state) : base(session, state)
        {
        }
        #endregion
    }
}
