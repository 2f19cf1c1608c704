/*
 * Defines a factory contract that both builds entities from DTOs and copies DTO values onto
 * existing entities, plus a base class where subclasses supply the blank entity and the copy step.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;

using Lanlafen.Orm;

namespace DORSANEX.Messenger.Domain.Common
{
    public interface IEntityFactory<TEntity, TDto> : IDataObjectsEntityFactory<TEntity, TDto>
        where TEntity : Entity, IIdContainer where TDto : IIdContainer
    {
        void Update(TEntity entity, TDto dto);
    }

    public abstract class EntityFactoryBase<TEntity, TDto> : IEntityFactory<TEntity, TDto>
        where TEntity : Entity, IIdContainer where TDto : IIdContainer
    {
        protected readonly IDatabaseContext databaseContext;

        protected abstract TEntity ConstructEntity();

        public abstract void Update(TEntity entity, TDto dto);

        public TEntity Build(TDto dto)
        {
            // ConstructEntity makes a blank entity and Update fills it, so creating and updating
            // share one copy routine.
            var entity = ConstructEntity();
            Update(entity, dto);

            return entity;
        }

        public EntityFactoryBase(IDatabaseContext databaseContext)
        {
            this.databaseContext = databaseContext;
        }
    }
}
