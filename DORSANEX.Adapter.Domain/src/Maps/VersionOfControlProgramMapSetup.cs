/*
 * Sets up mappings between VersionOfControlProgram and VersionOfControlProgramDto, pairing only Id
 * and only in the direction toward the DTO.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Domain.Maps
{
    /// <summary>Настройки преобразований для версии управляющей программы</summary>
    public class VersionOfControlProgramMapSetup : MapSetup<VersionOfControlProgram, VersionOfControlProgramDto>
    {
        /// <inheritdoc />
        public override PropertiesMap<VersionOfControlProgram, VersionOfControlProgramDto> GetEntityPropertiesMapping()
        {
            // The entity map is built with no pairs.
            return PropertiesMapBuilder()
                   .Build();
        }

        /// <inheritdoc />
        public override DtoPropertiesMap<VersionOfControlProgramDto, VersionOfControlProgram> GetMappingToDto()
        {
            // Id maps to Id, and members not listed here are not paired.
            return new DtoPropertiesMapBuilder<VersionOfControlProgramDto, VersionOfControlProgram>()
                   .Set(x => x.Id, x => x.Id)
                   .Build();
        }
    }
}
