/*
 * Defines two property maps between the control-program processing-type reference book and its
 * model. The entity map pairs only Name, so Id is not set through it. The DTO map pairs Id and
 * Name.
 */
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramProcessingTypeMapSetup : MapSetup<ReferenceBookOfControlProgramProcessingType, ControlProgramProcessingTypeModel>
{
  public override PropertiesMap<ReferenceBookOfControlProgramProcessingType, ControlProgramProcessingTypeModel>
      GetEntityPropertiesMapping() {
    return new PropertiesMapBuilder<ReferenceBookOfControlProgramProcessingType, ControlProgramProcessingTypeModel>()
        .Set(x => x.Name, x => x.Name).Build();
  }

  /// <summary>
  /// Id is copied here so that the model keeps the entity's identity, which the entity map leaves
  /// out.
  /// </summary>
  public override DtoPropertiesMap<ControlProgramProcessingTypeModel, ReferenceBookOfControlProgramProcessingType> GetMappingToDto()
  {
    return new DtoPropertiesMapBuilder<ControlProgramProcessingTypeModel, ReferenceBookOfControlProgramProcessingType>()
        .Set(x => x.Id, x => x.Id)
        .Set(x => x.Name, x => x.Name)
        .Build();
  }
}
