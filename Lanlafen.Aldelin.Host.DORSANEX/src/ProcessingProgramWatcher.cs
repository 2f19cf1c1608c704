/*
 * Keeps a cache of product, program and technology data consistent with the ORM by listening to
 * entity events. The watcher subscribes to changes on five entity types: product versions, the
 * control program reference book, control program versions, technologies and technology versions.
 * For each type it hears property changes, collection add, remove and clear, initialization and
 * removal. Every one of these handlers makes the same single call to invalidate the control
 * program infos on the shared cache. Handlers never inspect the entity, field or values, so the
 * cache is dropped wholesale rather than patched.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using Lanlafen.Orm;
    using Lanlafen.Orm.Model;
    using Lanlafen.Aldelin.Host.Base;

    public class ProcessingProgramWatcher: IPropertyChangeWatcher<ProductVersion>,
                                           IPropertySetChangeWatcher<ProductVersion>,
                                           IRemovingWatcher<ProductVersion>,
                                           IPropertyChangeWatcher<ReferenceBookOfControlPrograms>,
                                           IPropertySetChangeWatcher<ReferenceBookOfControlPrograms>,
                                           IRemovingWatcher<ReferenceBookOfControlPrograms>,
                                           IPropertyChangeWatcher<VersionOfControlProgram>,
                                           IPropertySetChangeWatcher<VersionOfControlProgram>,
                                           IRemovingWatcher<VersionOfControlProgram>,
                                           IPropertyChangeWatcher<Technology>,
                                           IPropertySetChangeWatcher<Technology>,
                                           IRemovingWatcher<Technology>,
                                           IPropertyChangeWatcher<TechnologyVersion>,
                                           IPropertySetChangeWatcher<TechnologyVersion>,
                                            IRemovingWatcher<TechnologyVersion>
    {

        #region Fields

        /// <summary>
        /// This is the one cache instance shared with the rest of the host. It is set once in the
        /// constructor and never null afterwards, so the handlers call it without checks.
        /// </summary>
        private readonly SuitableProductProgramTechnologyCache processingProgramEventUtil;

        #endregion

        #region IPropertyChangeWatcher<ProductVersion> implementation

        /// <summary>
        /// Any scalar property change on a product version, whatever the field or values, drops the
        /// cached control program infos.
        /// </summary>
        public void OnEntityPropertyChanged(ProductVersion entity, FieldInfo fieldInfo, object oldValue, object newValue)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IPropertySetChangeWatcher<ProductVersion> implementation

        /// <summary>
        /// Adding an item to any collection on a product version invalidates the cache; the added
        /// item is ignored.
        /// </summary>
        public void OnEntityPropertySetAdd(ProductVersion entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Removing an item from a product version collection invalidates the cache exactly as an
        /// add does.
        /// </summary>
        public void OnEntityPropertySetRemove(ProductVersion entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Clearing an entire collection on a product version also invalidates the cache.
        /// </summary>
        public void OnEntityPropertySetClear(ProductVersion entity, FieldInfo fieldInfo)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IRemovingWatcher<ProductVersion> implementation

        /// <summary>
        /// Initialization counts as well, so the cache is rebuilt after a product version appears,
        /// not only after edits.
        /// </summary>
        public void OnEntityInitialized(ProductVersion entity)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Removal of a product version drops cached infos that may have been built from it.
        /// </summary>
        public void OnEntityRemoving(ProductVersion entity)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IPropertyChangeWatcher<ReferenceBookOfControlPrograms> implementation

        /// <summary>
        /// A property change on the control program reference book drops the cache regardless of
        /// which field changed.
        /// </summary>
        public void OnEntityPropertyChanged(ReferenceBookOfControlPrograms entity, FieldInfo fieldInfo, object oldValue, object newValue)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IPropertySetChangeWatcher<ReferenceBookOfControlPrograms> implementation

        /// <summary>
        /// Adding to a reference book collection invalidates the cache without looking at the item.
        /// </summary>
        public void OnEntityPropertySetAdd(ReferenceBookOfControlPrograms entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Removing from a reference book collection invalidates the cache the same way.
        /// </summary>
        public void OnEntityPropertySetRemove(ReferenceBookOfControlPrograms entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Clearing a reference book collection invalidates the cache too.
        /// </summary>
        public void OnEntityPropertySetClear(ReferenceBookOfControlPrograms entity, FieldInfo fieldInfo)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IRemovingWatcher<ReferenceBookOfControlPrograms> implementation

        /// <summary>
        /// Initialization of a reference book entry also forces the cached infos to be rebuilt.
        /// </summary>
        public void OnEntityInitialized(ReferenceBookOfControlPrograms entity)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Removing a reference book entry drops cached infos that may include it.
        /// </summary>
        public void OnEntityRemoving(ReferenceBookOfControlPrograms entity)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IPropertyChangeWatcher<VersionOfControlProgram> implementation

        /// <summary>
        /// Any property edit on a control program version invalidates the whole cache, not just
        /// that version's entry.
        /// </summary>
        public void OnEntityPropertyChanged(VersionOfControlProgram entity, FieldInfo fieldInfo, object oldValue, object newValue)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IPropertySetChangeWatcher<VersionOfControlProgram> implementation

        /// <summary>
        /// A collection add on a control program version invalidates the cache.
        /// </summary>
        public void OnEntityPropertySetAdd(VersionOfControlProgram entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// A collection removal on a control program version invalidates the cache.
        /// </summary>
        public void OnEntityPropertySetRemove(VersionOfControlProgram entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Clearing a collection on a control program version invalidates the cache.
        /// </summary>
        public void OnEntityPropertySetClear(VersionOfControlProgram entity, FieldInfo fieldInfo)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IRemovingWatcher<VersionOfControlProgram> implementation

        /// <summary>
        /// Initialization of a control program version triggers the same invalidation.
        /// </summary>
        public void OnEntityInitialized(VersionOfControlProgram entity)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Removing a control program version drops cached infos that may refer to it.
        /// </summary>
        public void OnEntityRemoving(VersionOfControlProgram entity)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IPropertyChangeWatcher<Technology> implementation

        /// <summary>
        /// A property change on a technology invalidates the cache whatever the old and new values
        /// are.
        /// </summary>
        public void OnEntityPropertyChanged(Technology entity, FieldInfo fieldInfo, object oldValue, object newValue)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IPropertySetChangeWatcher<Technology> implementation

        /// <summary>
        /// Adding to a technology collection invalidates the cache.
        /// </summary>
        public void OnEntityPropertySetAdd(Technology entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Removing from a technology collection invalidates the cache.
        /// </summary>
        public void OnEntityPropertySetRemove(Technology entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Clearing a technology collection invalidates the cache.
        /// </summary>
        public void OnEntityPropertySetClear(Technology entity, FieldInfo fieldInfo)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IRemovingWatcher<Technology> implementation

        /// <summary>
        /// Initialization of a technology also invalidates, as it does for the other four types.
        /// </summary>
        public void OnEntityInitialized(Technology entity)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Removing a technology drops cached infos built with it.
        /// </summary>
        public void OnEntityRemoving(Technology entity)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IPropertyChangeWatcher<TechnologyVersion> implementation

        /// <summary>
        /// Any property change on a technology version invalidates the cache.
        /// </summary>
        public void OnEntityPropertyChanged(TechnologyVersion entity, FieldInfo fieldInfo, object oldValue, object newValue)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IPropertySetChangeWatcher<TechnologyVersion> implementation

        /// <summary>
        /// Adding to a technology version collection invalidates the cache.
        /// </summary>
        public void OnEntityPropertySetAdd(TechnologyVersion entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Removing from a technology version collection invalidates the cache.
        /// </summary>
        public void OnEntityPropertySetRemove(TechnologyVersion entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Clearing a technology version collection invalidates the cache.
        /// </summary>
        public void OnEntityPropertySetClear(TechnologyVersion entity, FieldInfo fieldInfo)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region IRemovingWatcher<TechnologyVersion> implementation

        /// <summary>
        /// Initialization of a technology version triggers invalidation, the same as for the other
        /// four types.
        /// </summary>
        public void OnEntityInitialized(TechnologyVersion entity)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        /// <summary>
        /// Removing a technology version drops cached infos that may refer to it.
        /// </summary>
        public void OnEntityRemoving(TechnologyVersion entity)
        {
            processingProgramEventUtil.InvalidateControlProgramInfos();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The null check throws ArgumentNullException at construction, so a missing cache fails at
        /// wiring time instead of at the first entity event.
        /// </summary>
        public ProcessingProgramWatcher(SuitableProductProgramTechnologyCache processingProgramEventUtil)
        {
            this.processingProgramEventUtil = processingProgramEventUtil ?? throw new ArgumentNullException(nameof(processingProgramEventUtil));
        }

        #endregion
    }
}
