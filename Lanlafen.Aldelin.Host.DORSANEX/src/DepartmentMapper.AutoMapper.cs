/*
 * Builds the AutoMapper configuration that turns DORSANEXDepartment entities into the full
 * DepartmentModel and into DepartmentThinModel, which carries only Id and Name. Group collections
 * feed two targets through helper maps: GroupIds receives each group's Id, and Groups receives the
 * names joined by ", ". When a department inherits availability, an after-map step asks the
 * injected availability settings service about the parent unit and fills the inherited fields.
 * Otherwise those fields keep the false and empty defaults.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DepartmentMapper : BaseMapper, IDepartmentMapper
  {
    /// <summary>
    /// Read inside the AfterMap lambda each time a department is mapped, not while the
    /// configuration is built.
    /// </summary>
    private IAvailabilitySettingsService availabilitySettingsService;

    protected override void BuildMapConfiguration(IMapperConfigurationExpression cfg)
    {
      cfg.CreateMap<DORSANEXDepartment, DepartmentModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.SiteId, o => o.MapFrom(x => x.Site.Id))
        .ForMember(x => x.OwnerDepartmentId, o => o.MapFrom(x => x.OwnerDepartment.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.Description, o => o.MapFrom(x => x.Description))
        .ForMember(x => x.ThreeDModelId, o => o.MapFrom(x => x.ThreeDModel.Id))
        .ForMember(x => x.ThreeDModelName, o => o.MapFrom(x => x.ThreeDModel.Name))
        .ForMember(x => x.ThreeDModelFileId, o => o.MapFrom(x => x.ThreeDModel.OriginalModelFile.Id))
        .ForMember(x => x.ThreeDModelFileName, o => o.MapFrom(x => x.ThreeDModel.OriginalModelFile.FileName))
        .ForMember(x => x.Path, o => o.MapFrom(x => x.Path))
        .ForMember(x => x.GroupIds, o => o.MapFrom(x => x.Groups))
        .ForMember(x => x.Groups, o => o.MapFrom(x => x.Groups))
        .ForMember(x => x.Inherit, o => o.MapFrom(x => x.Inherit))
        .ForMember(x => x.AvailableToAll, o => o.MapFrom(x => x.AvailableToAll))
        .ForMember(x => x.InheritedAvailableToAll, o => o.MapFrom(x => false))
        .ForMember(x => x.InheritedGroups, o => o.MapFrom(x => string.Empty))
        .AfterMap((e, x) =>
                  {
                    // Departments that do not inherit skip the service call and keep the defaults
                    // set by the member maps above.
                    if (e.Inherit)
                    {
                      // The as-cast passes null when the parent unit does not implement
                      // IAvailableToTheGroupStructuralUnit.
                      var availabilitySettings = availabilitySettingsService.GetAvailabilitySettings(e.ParentUnit as IAvailableToTheGroupStructuralUnit);
                      x.InheritedAvailableToAll = availabilitySettings?.AvailableToAll ?? false;
                      // A null result gives false and an empty string; otherwise the names are
                      // joined, e.g. groups named "Ops" and "QA" become "Ops, QA".
                      x.InheritedGroups = availabilitySettings != null ? string.Join(", ", availabilitySettings.GroupNames) : string.Empty;
                    }
                  });

      // Used for GroupIds, so that each Group in the collection becomes its Id.
      cfg.CreateMap<Group, long>().ConvertUsing(x => x.Id);
      cfg.CreateMap<IEnumerable<Group>, string>().ConvertUsing(x => string.Join(", ", x.Select(gr => gr.Name)));
      cfg.CreateMap<DORSANEXDepartment, DepartmentThinModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name));
    }

    public DepartmentMapper(IAvailabilitySettingsService availabilitySettingsService)
    {
      this.availabilitySettingsService = availabilitySettingsService;
    }
  }
}
