/*
 * Sets up mappings between TechnologyVersion and TechnologyVersionDto: an empty entity map and a
 * DTO map carrying only Id.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    /// <summary>Настройки преобразований для версии технологии</summary>
    public class TechnologyVersionMapSetup : MapSetup<TechnologyVersion, TechnologyVersionDto>
    {
        /// <inheritdoc />
        public override PropertiesMap<TechnologyVersion, TechnologyVersionDto> GetEntityPropertiesMapping()
        {
            // No pairs are set before Build, so this map is empty.
            return PropertiesMapBuilder()
                   .Build();
        }

        /// <inheritdoc />
        public override DtoPropertiesMap<TechnologyVersionDto, TechnologyVersion> GetMappingToDto()
        {
            // Only Id is paired, and any other member must be added with its own Set call.
            return new DtoPropertiesMapBuilder<TechnologyVersionDto, TechnologyVersion>()
                   .Set(x => x.Id, x => x.Id)
                   .Build();
        }
    }
}
