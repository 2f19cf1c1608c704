using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Reads entities as view DTOs and adds or updates them from input DTOs through the entity factory.
/// </summary>
public class EntityRepositoryBase<TEntity, TViewDto, TInputDto> : IReadEntityRepository<TViewDto>, IEditEntityRepository<TInputDto>
    where TEntity : Entity, IIdContainer
    where TViewDto : IIdContainer
    where TInputDto : IIdContainer
{
    protected readonly IEntityFactory<TEntity, TInputDto> EntityFactory;
    protected readonly IReadEntityRepository<TEntity> ReadEntityRepository;
    protected readonly IMapperBase<TEntity, TViewDto> EntityMapper;

    public EntityRepositoryBase(IEntityFactory<TEntity, TInputDto> entityFactory, IReadEntityRepository<TEntity> readEntityRepository, IMapperBase<TEntity, TViewDto> entityMapper)
    {
        EntityFactory = entityFactory;
        ReadEntityRepository = readEntityRepository;
        EntityMapper = entityMapper;
    }

    public virtual TViewDto Get(long id)
    {
        return EntityMapper.Map(ReadEntityRepository.Get(id));
    }

    public virtual IQueryable<TViewDto> Get()
    {
        return EntityMapper.MapQuery(ReadEntityRepository.Get());
    }

    public virtual TViewDto TryGet(long id)
    {
        return EntityMapper.Map(ReadEntityRepository.TryGet(id));
    }

    public virtual long Add(TInputDto dto)
    {
        if (dto == null)
        {
            throw new ArgumentNullException(nameof(dto));
        }
        return EntityFactory.Build(dto).Id;
    }

    public virtual long Update(TInputDto dto)
    {
        if (dto == null)
        {
            throw new ArgumentNullException(nameof(dto));
        }
        // Loading by id throws for an unknown id, so an update never creates an entity.
        var entity = ReadEntityRepository.Get(dto.Id);
        EntityFactory.Update(entity, dto);
        return entity.Id;
    }

    public virtual void Delete(long id)
    {
        // Throws for an unknown id instead of silently ignoring it.
        ReadEntityRepository.Get(id).Remove();
    }
}
