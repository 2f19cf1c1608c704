/*
 * Pairs the control-program type reference book with its model in two maps. The entity map sets
 * only Name, while the DTO map also copies Id.
 */
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramTypeMapSetup : MapSetup<ReferenceBookOfControlProgramType, ControlProgramTypeModel>
{
  /// <summary>
  /// Id is left out of this map, so mapping through it never changes an entity's Id.
  /// </summary>
  public override PropertiesMap<ReferenceBookOfControlProgramType, ControlProgramTypeModel> GetEntityPropertiesMapping() {
    return new PropertiesMapBuilder<ReferenceBookOfControlProgramType, ControlProgramTypeModel>()
        .Set(x => x.Name, x => x.Name).Build();
  }

  public override DtoPropertiesMap<ControlProgramTypeModel, ReferenceBookOfControlProgramType> GetMappingToDto()
  {
    return new DtoPropertiesMapBuilder<ControlProgramTypeModel, ReferenceBookOfControlProgramType>()
        .Set(x => x.Id, x => x.Id)
        .Set(x => x.Name, x => x.Name)
        .Build();
  }
}
