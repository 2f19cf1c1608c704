/*
 * Supplies the property map used to build a DTO from an entity.
 */
namespace DORSANEX.Core.Mapping.Dto;

public interface IDtoMapSetup<TEntity, TDto>
{
    DtoPropertiesMap<TDto, TEntity> GetMappingToDto();
}
