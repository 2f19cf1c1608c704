/*
 * Declares the services for defect lists and defects as thin subclasses of DtoRepository, which
 * supplies their behaviour. Each one only passes its mapper, entity repository and entity factory
 * to the base constructor and adds no members.
 */
using AutoMapper;
using DORSANEX.Core.Repository;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.DO;
using DORSANEX.Core.Mapping;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DefectsListService : DtoRepository<DefectListDto, DefectList>,  IDefectsListService
  {
    public DefectsListService(IEntityMapper<DefectListDto, DefectList> mapper,
      IRepository<DefectList> entityRepository, IDataObjectsEntityFactory<DefectList, DefectListDto> entityFactory) 
      : base(mapper, entityRepository, entityFactory)
    {
    }
  }

  public class DefectsService : DtoRepository<DefectDto, Defect>, IDefectsService
  {
    public DefectsService(IEntityMapper<DefectDto, Defect> mapper, IRepository<Defect> entityRepository,
      IDataObjectsEntityFactory<Defect, DefectDto> entityFactory)
      : base(mapper, entityRepository, entityFactory)
    {
    }
  }
}
