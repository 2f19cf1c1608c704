/*
 * Configures AutoMapper maps from equipment and working-centre group entities to lightweight
 * models, and exposes a generic Map that hands a group entity to the base mapper, which uses these
 * maps. The group-with-equipments map fills its Equipments member from WorkCentres, so each
 * element is converted by whichever map is registered for its type. The short equipment model
 * flattens the department's name and ShortPath into its own members.
 */
using AutoMapper;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EquipmentGroupMapper : BaseMapper, IEquipmentGroupMapper
  {
    /// <inheritdoc/>
    protected override void BuildMapConfiguration(IMapperConfigurationExpression cfg)
    {
      //EquipmentShortModel
      cfg.CreateMap<Equipment, EquipmentShortModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.Description, o => o.MapFrom(x => x.Description))
        .ForMember(x => x.DepartmentName, o => o.MapFrom(x => x.Department.Name))
        .ForMember(x => x.EquipmentGroups, o => o.MapFrom(x => x.EquipmentGroups))
        //subtree support
        .ForMember(x => x.ShortPath, o => o.MapFrom(x => x.Department.ShortPath));

      //IdNameModel
      cfg.CreateMap<ReferenceBookOfGroupOfWorkingCenters, IdNameModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name));

      //EquipmentGroupWithEquipmentsModel
      cfg.CreateMap<ReferenceBookOfGroupOfWorkingCenters, EquipmentGroupWithEquipmentsModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.Equipments, o =>
        {
          o.MapFrom(x => x.WorkCentres);
        });
    }

    /// <inheritdoc/>
    public T Map<T>(ReferenceBookOfGroupOfWorkingCenters equipmentGroup)
    {
      // T must be a destination registered above for ReferenceBookOfGroupOfWorkingCenters, either
      // IdNameModel or EquipmentGroupWithEquipmentsModel, because no other destination is
      // configured for this source here.
      return Map<ReferenceBookOfGroupOfWorkingCenters, T>(equipmentGroup);
    }
  }
}
