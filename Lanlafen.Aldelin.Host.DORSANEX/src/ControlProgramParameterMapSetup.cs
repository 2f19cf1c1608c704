/*
 * Declares both property maps for control-program parameters. The entity-side map copies Min, Max,
 * CalculatedExpression, Name and Description, and the DTO-side map copies the same fields plus Id
 * and Owner.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramParameterMapSetup : MapSetup<ControlProgramParameter, ControlProgramParameterDto>
{
    /// <summary>
    /// Id and Owner are absent here, so this map never takes identity or ownership from an incoming
    /// DTO.
    /// </summary>
    public override PropertiesMap<ControlProgramParameter, ControlProgramParameterDto> GetEntityPropertiesMapping()
    {
        return new PropertiesMapBuilder<ControlProgramParameter, ControlProgramParameterDto>()
               .Set(x => x.Max, x => x.Max)
               .Set(x => x.Min, x => x.Min)
               .Set(x => x.CalculatedExpression, x => x.CalculatedExpression)
               
               .Set(x => x.Name, x => x.Name)
               .Set(x => x.Description, x => x.Description)
               .Build();
    }

    public override DtoPropertiesMap<ControlProgramParameterDto, ControlProgramParameter> GetMappingToDto()
    {
        return new DtoPropertiesMapBuilder<ControlProgramParameterDto, ControlProgramParameter>()
               .Set(x => x.Id, x => x.Id)
              
               .Set(x => x.Max, x => x.Max)
               .Set(x => x.Min, x => x.Min)
               .Set(x => x.CalculatedExpression, x => x.CalculatedExpression)
               .Set(x => x.Name, x => x.Name)
               .Set(x => x.Description, x => x.Description)
               .Set(x => x.Owner, x => x.Owner, false)
               .Build();
    }
}
