/*
 * Converts entities to DTOs, singly or as a query projection, and writes DTO values onto a current
 * entity.
 */
using System.Linq;

namespace DORSANEX.Core.Mapping;

public interface IEntityMapper<TDto, TEntity>
{
    TDto MapToDto(TEntity entity);

    TDto MapToDto(TEntity entity, TDto existingDto);

    IQueryable<TDto> MapToDtoQuery(IQueryable<TEntity> entitiesQuery);

    TEntity MapToEntity(TEntity currentEntity, TDto dto);
}
