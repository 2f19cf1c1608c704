/*
 * Serves a DTO repository by delegating storage to an entity repository. New and changed entities
 * go through the entity factory, and results are converted back with the mapper. Single reads and
 * arrays convert each entity with Map. The queryable Get projects with MapExpression instead, so
 * the conversion stays part of the query.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Repository;
using Lanlafen.Orm;
using System.Linq;
using System;

namespace DORSANEX.Audit.Entities.Common;

public class DtoRepositoryBase<TEntity, TDto> : IRepository<TDto>
    where TEntity : IEntity, IIdContainer
    where TDto : IIdContainer
{
    private readonly IEntityFactory<TEntity, TDto> entityFactory;
    private readonly IRepository<TEntity> entityRepository;
    private readonly IMapperBase<TEntity, TDto> entityMapper;

    public virtual TDto Add(TDto dto)
    {
        if (dto == null)
            throw new ArgumentNullException(nameof(dto));
        // The entity is built by the factory and is not passed to entityRepository here, so
        // whether it is stored depends on the factory.
        var ent = entityFactory.Build(dto);
        return entityMapper.Map(ent);
    }

    public virtual void Delete(long id)
    {
        entityRepository.Delete(id);
    }

    public virtual void Delete(long[] idList)
    {
        entityRepository.Delete(idList);
    }

    public virtual void Delete(TDto[] entities)
    {
        // Only the ids are taken from the DTOs, so the deletion works the same as Delete(long[])
        // with those ids.
        entityRepository.Delete(entities.Select(x => x.Id).ToArray());
    }

    public virtual IQueryable<TDto> Get()
    {
        // Passing the expression rather than Map keeps the result an IQueryable, so later filters
        // and the projection reach the query provider together.
        return entityRepository.Get().Select(entityMapper.MapExpression);
    }

    public virtual TDto Get(long id)
    {
        // With a MapperBase mapper, a null entity maps to default rather than throwing.
        return entityMapper.Map(entityRepository.Get(id));
    }

    public virtual TDto[] Get(long[] idArray)
    {
        var entities = entityRepository.Get(idArray).ToArray();
        return entities.Select(entityMapper.Map).ToArray();
    }

    public virtual bool TryGet(long id, out TDto dto)
    {
        // The out parameter must be assigned on every path, so it starts at default and is only
        // replaced when the lookup succeeds.
        dto = default;
        var res = entityRepository.TryGet(id, out var entity);
        if (res)
            dto = entityMapper.Map(entity);
        return res;
    }

    public virtual TDto Update(TDto dto)
    {
        if (dto == null)
            throw new ArgumentNullException(nameof(dto));
        // The stored entity is loaded by the DTO's Id and changed in place by the factory, and
        // then the changed entity is mapped back.
        var ent = entityRepository.Get(dto.Id);
        entityFactory.Update(ent, dto);
        return entityMapper.Map(ent);
    }

    public virtual TDto[] Update(TDto[] dtoArray)
    {
        if (dtoArray == null)
            throw new ArgumentNullException(nameof(dtoArray));
        var ids = dtoArray.Select(x => x.Id).ToArray();
        var entities = entityRepository.Get(ids).ToArray();
        // Each DTO goes through the single-item Update, so each one is loaded by its own Id and
        // changed in array order.
        return dtoArray.Select(Update).ToArray();
    }

    public DtoRepositoryBase(IEntityFactory<TEntity, TDto> entityFactory,
        IRepository<TEntity> entityRepository,
        IMapperBase<TEntity, TDto> entityMapper)
    {
        this.entityFactory = entityFactory;
        this.entityRepository = entityRepository;
        this.entityMapper = entityMapper;
    }
}
