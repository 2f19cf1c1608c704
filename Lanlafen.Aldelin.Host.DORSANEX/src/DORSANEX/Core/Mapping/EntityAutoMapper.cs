/*
 * Base for DTO/entity mappers. Reads go through the injected AutoMapper, either mapping one entity
 * or projecting a query so the conversion stays inside the query. Building and updating entities
 * is left abstract for subclasses.
 */
using System.Linq;
using AutoMapper;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Core.Mapping
{
    public abstract class EntityAutoMapper<TDto, TEntity> : DORSANEX.Core.Mapping.IEntityMapper<TDto, TEntity>, DORSANEX.Core.DO.IDataObjectsEntityFactory<TEntity, TDto>
    {
        private readonly IMapper mapper;

        protected EntityAutoMapper(IMapper mapper)
        {
            this.mapper = mapper;
        }

        public virtual TDto MapToDto(TEntity entity)
        {
            return this.mapper.Map<TDto>(entity);
        }

        /// <summary>
        /// Returns existingDto as given; nothing from entity is copied into it.
        /// </summary>
        public TDto MapToDto(TEntity entity, TDto existingDto)
        {
            return existingDto;
        }

        public virtual IQueryable<TDto> MapToDtoQuery(IQueryable<TEntity> entitiesQuery)
        {
            return this.mapper.ProjectTo<TDto>(entitiesQuery);
        }

        public abstract TEntity MapToEntity(TEntity currentEntity, TDto dto);
        public abstract TEntity Build(TDto dto);
    }
}
