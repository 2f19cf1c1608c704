/*
 * Presents a repository of DTOs on top of an entity repository. Reads go to the entity repository
 * and come back through the mapper, and deletes pass ids through. Writes build or load an entity
 * and map it back to a DTO, with creation going through the entity factory rather than the entity
 * repository's Add.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Repository;
using System;
using System.Linq;

namespace DORSANEX.Core.DO.Repository
{
    public class DtoRepository<TDto, TEntity> : IRepository<TDto>
        where TDto : IIdContainer
        where TEntity : IIdContainer
    {
        protected readonly IEntityMapper<TDto, TEntity> mapper;
        protected readonly IRepository<TEntity> entityRepository;
        protected readonly IDataObjectsEntityFactory<TEntity, TDto> entityFactory;

        public DtoRepository(IEntityMapper<TDto, TEntity> mapper,
            IRepository<TEntity> entityRepository,
            IDataObjectsEntityFactory<TEntity, TDto> entityFactory)
        {
            this.mapper = mapper;
            this.entityRepository = entityRepository;
            this.entityFactory = entityFactory;
        }

        public virtual TDto Add(TDto dto)
        {
            if (dto is null) throw new ArgumentNullException(nameof(dto));

            // The factory builds the entity from the DTO; MapToDto, given the DTO as second
            // argument, then produces the returned DTO from the built entity and the input.
            var addedEntity = entityFactory.Build(dto);

            return mapper.MapToDto(addedEntity, dto);
        }

        public virtual void Delete(long id)
        {
            this.entityRepository.Delete(id);
        }

        public virtual void Delete(long[] idList)
        {
            this.entityRepository.Delete(idList);
        }
        public virtual void Delete(TDto[] entities)
        {
            // Reduces the DTOs to their ids, so only Id matters and deletion follows the entity
            // repository's id-array rules.
            entityRepository.Delete(entities.Select(x => x.Id).ToArray());
        }

        public virtual IQueryable<TDto> Get()
        {
            // Returns the entity query passed through the mapper's query mapping rather than a
            // loaded list.
            return mapper.MapToDtoQuery(entityRepository.Get());
        }

        public virtual TDto Get(long id)
        {
            return mapper.MapToDto(entityRepository.Get(id));
        }

        public virtual TDto[] Get(long[] idArray)
        {
            return entityRepository.Get(idArray).Select(x => mapper.MapToDto(x)).ToArray();
        }

        public virtual bool TryGet(long id, out TDto dto)
        {
            dto = default;

            var hasFound = this.entityRepository.TryGet(id, out var entity);

            if (hasFound)
            {
                dto = mapper.MapToDto(entity);
            }

            return hasFound;
        }

        public virtual TDto Update(TDto dto)
        {
            if (dto is null) throw new ArgumentNullException(nameof(dto));

            // The entity is loaded by dto.Id before any mapping, so an unknown id fails here (with
            // DataObjectsRepository, as EntityNotFoundException); MapToEntity then writes the DTO
            // values onto it.
            var updateEntity = this.entityRepository.Get(dto.Id);
            updateEntity = this.mapper.MapToEntity(updateEntity, dto);

            return mapper.MapToDto(updateEntity, dto);
        }

        public virtual TDto[] Update(TDto[] dtoArray)
        {
            if (dtoArray is null) throw new ArgumentNullException(nameof(dtoArray));

            var idArray = dtoArray.Select(x => x.Id).ToArray();

            this.entityRepository.Get(idArray).ToArray();

            // Each DTO goes through the single-item Update in input order, and the returned array
            // keeps that order.
            return dtoArray.Select(Update).ToArray();
        }
    }
}
