/*
 * Property maps for parameter sets. The entity map copies Name, Category and Description, and the
 * DTO map adds Id. Owner appears in neither map.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramParametersSetMapSetup : MapSetup<ControlProgramParametersSet, ControlProgramParametersSetDto>
{
    public override PropertiesMap<ControlProgramParametersSet, ControlProgramParametersSetDto>
        GetEntityPropertiesMapping()
    {
        // Starts from the parameterless PropertiesMapBuilder() that the class inherits, while the
        // DTO map below creates its builder with new.
        return PropertiesMapBuilder()
               .Set(x => x.Name, x => x.Name)
               .Set(x => x.Category, x => x.Category)
                .Set(x => x.Description, x => x.Description)
               .Build();
    }

    public override DtoPropertiesMap<ControlProgramParametersSetDto, ControlProgramParametersSet>
        GetMappingToDto()
    {
        return new DtoPropertiesMapBuilder<ControlProgramParametersSetDto, ControlProgramParametersSet>()
               .Set(x => x.Id, x => x.Id)
               .Set(x => x.Name, x => x.Name)
               .Set(x => x.Category, x => x.Category)
                .Set(x => x.Description, x => x.Description)
               .Build();
    }
}
