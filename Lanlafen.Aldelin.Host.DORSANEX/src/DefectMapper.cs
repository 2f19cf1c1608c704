/*
 * Declares the property mapping between Defect entities and DefectDto objects in both directions,
 * resolving the owner reference through the DefectList repository given to the constructor.
 */
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Exceptions;
using DORSANEX.Core.Mapping.Dto;
using DORSANEX.Core.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DefectMapper : MapSetup<Defect, DefectDto>
  {
    /// <summary>
    /// Used only when mapping a DTO onto an entity, to turn the owner reference into a loaded
    /// DefectList.
    /// </summary>
    private readonly IRepository<DefectList> defectListRepository;

    /// <summary>
    /// Id is not written back to the entity; the owning list is loaded by the id of the reference.
    /// </summary>
    public override PropertiesMap<Defect, DefectDto> GetEntityPropertiesMapping()
    {
      // A null Owner yields a null entity owner; otherwise the list is fetched by dto.Owner.Id
      // each time this mapping is applied.
      return PropertiesMapBuilder()
        .Set(entity => entity.Owner, dto => dto.Owner == null ? null : defectListRepository.Get(dto.Owner.Id))
        .Set(entity => entity.ExternalIdentifier, dto => dto.ExternalIdentifier)
        .Set(entity => entity.TimeStamp, dto => dto.TimeStamp)
        .Set(entity => entity.ProductCode, dto => dto.ProductCode)
        .Set(entity => entity.ProductVersionNumber, dto => dto.ProductVersionNumber)
        .Set(entity => entity.Quantity, dto => dto.Quantity)
        .Set(entity => entity.Comment, dto => dto.Comment)
        .Build();
    }

    public override DtoPropertiesMap<DefectDto, Defect> GetMappingToDto()
    {
      // Id is copied out here although it is not copied in; the Owner entry passes an extra false
      // argument that no other entry does.
      return new DtoPropertiesMapBuilder<DefectDto, Defect>()
        .Set(dto => dto.Id, entity => entity.Id)
        .Set(dto => dto.Owner, entity => entity.Owner, false)
        .Set(dto => dto.ExternalIdentifier, entity => entity.ExternalIdentifier)
        .Set(dto => dto.TimeStamp, entity => entity.TimeStamp)
        .Set(dto => dto.ProductCode, entity => entity.ProductCode)
        .Set(dto => dto.ProductVersionNumber, entity => entity.ProductVersionNumber)
        .Set(dto => dto.Quantity, entity => entity.Quantity)
        .Set(dto => dto.Comment, entity => entity.Comment)
        .Build();
    }

    public DefectMapper(IRepository<DefectList> defectListRepository)
    {
      this.defectListRepository = defectListRepository;
    }
  }
}
