/*
 * Builds entities by creating a blank instance with ConstructEntity and then filling it through
 * the same Update that changes existing entities. Creation and modification therefore share one
 * set of field assignments. Subclasses get the database context for their work.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm;

namespace DORSANEX.Audit.Entities.Common;

public abstract class EntityFactoryBase<TEntity, TDto> : IEntityFactory<TEntity, TDto>
    where TEntity : Entity, IIdContainer
    where TDto : IIdContainer
{
    protected readonly IDatabaseContext databaseContext;

    public EntityFactoryBase(IDatabaseContext databaseContext)
    {
        this.databaseContext = databaseContext;
    }

    public TEntity Build(TDto dto)
    {
        var entity = ConstructEntity();
        Update(entity, dto);
        return entity;
    }

    protected abstract TEntity ConstructEntity();
    
    public abstract void Update(TEntity entity, TDto dto);
}
