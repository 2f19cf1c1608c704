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

        protected abstract TEntity ConstructEntity(TDto dto);
        protected virtual void Validate(TDto dto) { }

        protected abstract void InternalUpdate(TEntity entity, TDto dto, bool isCreation);

        protected EntityFactoryBase(IDatabaseContext databaseContext)
        {
            this.databaseContext = databaseContext;
        }
    }
}
