/*
 * Sets up mappings between TechnologyOperation and TechnologyOperationDto in which only Id is
 * paired, and only toward the DTO.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    /// <summary>Настройки преобразований для операции технологии</summary>
    public class TechnologyOperationMapSetup : MapSetup<TechnologyOperation, TechnologyOperationDto>
    {
        /// <inheritdoc />
        public override PropertiesMap<TechnologyOperation, TechnologyOperationDto> GetEntityPropertiesMapping()
        {
            // No pairs are set before Build, so the entity map is built empty.
            return PropertiesMapBuilder()
                   .Build();
        }

        /// <inheritdoc />
        public override DtoPropertiesMap<TechnologyOperationDto, TechnologyOperation> GetMappingToDto()
        {
            // The DTO takes the entity's Id and no other member.
            return new DtoPropertiesMapBuilder<TechnologyOperationDto, TechnologyOperation>()
                   .Set(x => x.Id, x => x.Id)
                   .Build();
        }
    }
}
