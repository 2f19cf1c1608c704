using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
    /// <summary>
    /// Template for entity factories: validation always runs before any field is written, for both
    /// creation and update.
    /// </summary>
    public abstract class EntityFactoryBase<TEntity, TDto> : IEntityFactory<TEntity, TDto>
        where TEntity : Entity, IIdContainer
        where TDto : IIdContainer
    {
        private readonly IDatabaseContext databaseContext;

        protected Session Session => databaseContext.Session;

        public virtual TEntity Build(TDto dto)
        {
            Validate(dto);
            TEntity entity = ConstructEntity(dto);

            // isCreation is true only on this path, letting subclasses set fields that are written
            // once.
            InternalUpdate(entity, dto, true);

            return entity;
        }

        public virtual void Update(TEntity entity, TDto dto)
        {
            Validate(dto);
            InternalUpdate(entity, dto, false);
        }

        /// <summary>
        /// Factories that only update existing entities (their Build is not used, or they override
        /// it) leave this as it is: creating through them is not supported.
        /// </summary>
        protected virtual TEntity ConstructEntity(TDto dto) =>
            throw new NotSupportedException($"{GetType().Name} does not create {typeof(TEntity).Name} entities.");
        protected virtual void Validate(TDto dto) { }

        protected abstract void InternalUpdate(TEntity entity, TDto dto, bool isCreation);

        protected EntityFactoryBase(IDatabaseContext databaseContext)
        {
            this.databaseContext = databaseContext;
        }
    }
}
