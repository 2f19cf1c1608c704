/*
 * Supplies the properties map between an entity type and its DTO.
 */
namespace DORSANEX.Core.Mapping;

public interface IEntityMapSetup<TEntity, TDto>
{
    PropertiesMap<TEntity, TDto> GetEntityPropertiesMapping();
}
