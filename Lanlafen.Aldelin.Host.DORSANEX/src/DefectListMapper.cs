/*
 * Declares how DefectList entities and DefectListDto objects copy into each other, one property at
 * a time, through the builder methods of MapSetup.
 */
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Exceptions;
using DORSANEX.Core.Mapping.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DefectListMapper : MapSetup<DefectList, DefectListDto>
  {
    public override PropertiesMap<DefectList, DefectListDto> GetEntityPropertiesMapping()
    {
      // Only the scalar fields reach the entity; Id and Defects are not copied, so those values on
      // an incoming DTO are ignored here.
      return PropertiesMapBuilder()
        .Set(entity => entity.ExternalIdentifier, dto => dto.ExternalIdentifier)
        .Set(entity => entity.Name, dto => dto.Name)
        .Set(entity => entity.StartDate, dto => dto.StartDate)
        .Set(entity => entity.EndDate, dto => dto.EndDate)
        .Set(entity => entity.Comment, dto => dto.Comment)
        .Build();
    }

    public override DtoPropertiesMap<DefectListDto, DefectList> GetMappingToDto()
    {
      // Id is included in this direction, while Defects is left unset.
      return new DtoPropertiesMapBuilder<DefectListDto, DefectList>()
        .Set(dto => dto.Id, entity => entity.Id)
        .Set(dto => dto.ExternalIdentifier, entity => entity.ExternalIdentifier)
        .Set(dto => dto.Name, entity => entity.Name)
        .Set(dto => dto.StartDate, entity => entity.StartDate)
        .Set(dto => dto.EndDate, entity => entity.EndDate)
        .Set(dto => dto.Comment, entity => entity.Comment)
        .Build();
    }
  }
}
