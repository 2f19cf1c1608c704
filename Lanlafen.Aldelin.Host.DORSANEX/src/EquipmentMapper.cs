/*
 * Builds the AutoMapper configuration that turns Equipment entities into the various equipment
 * view models and DTOs, together with the small conversions those maps rely on for groups,
 * working-center reference books and devices. Map<T> hands an Equipment to the inherited generic
 * Map with the chosen destination type. The only state is the availability settings service passed
 * to the constructor. It is read inside the AfterMap callbacks for EquipmentModel and
 * EquipmentWithChannelsModel, which fill in inherited availability when the equipment inherits its
 * settings. Collection members at the higher levels are turned into ids, names or channel details
 * by the element-level maps at the end of BuildMapConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DORSANEX.Core.Logging;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Implements IEquipmentMapper on top of BaseMapper, which supplies the generic Map used by
  /// Map&lt;T&gt;.
  /// </summary>
  public class EquipmentMapper : BaseMapper, IEquipmentMapper
  {
    /// <summary>
    /// The AfterMap lambdas read this field only when a mapping runs, not when the configuration is
    /// built. It therefore only has to be set before the first Equipment is mapped.
    /// </summary>
    private readonly IAvailabilitySettingsService availabilitySettingsService;

    /// <summary>
    /// Each CreateMap lists its members explicitly, so a new destination property needs its own
    /// ForMember line here unless AutoMapper can match it by name.
    /// </summary>
    protected override void BuildMapConfiguration(IMapperConfigurationExpression cfg)
    {
      // The thin model takes its department id and name from the Department reference rather than
      // from flat fields on Equipment.
      cfg.CreateMap<Equipment, EquipmentThinModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.DepartmentId, o => o.MapFrom(x => x.Department.Id))
        .ForMember(x => x.DepartmentName, o => o.MapFrom(x => x.Department.Name))
        .ForMember(x => x.DriverIdentifier, o => o.MapFrom(x => x.DriverIdentifier))
        .ForMember(x => x.MainChannel, o => o.MapFrom(x => x.MainChannel))
        .ForMember(x => x.ParseNcDataType, o => o.MapFrom(x => x.ParseNcDataType)); 

      cfg.CreateMap<Equipment, EquipmentIdent>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name));
      
      // Copies only the release-counting settings, which are the same four members that
      // EquipmentModel copies further down.
      cfg.CreateMap<Equipment, EquipmentReleaseSettingseModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.ReleaseCountingType, o => o.MapFrom(x => x.ReleaseCountingType))
        .ForMember(x => x.ReleaseDiscreteness, o => o.MapFrom(x => x.ReleaseDiscreteness))
        .ForMember(x => x.NormativeReleaseDiscreteness, o => o.MapFrom(x => x.NormativeReleaseDiscreteness))
        .ForMember(x => x.ReleaseQualityMark, o => o.MapFrom(x => x.ReleaseQualityMark));
      
      cfg.CreateMap<Equipment, EquipmentAndServerModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.ServerId, o =>
        {
          // The PreCondition skips this member when Server is null, so ServerId keeps the
          // destination's default value instead of reading through a null reference.
          o.PreCondition(x => x.Server != null);
          o.MapFrom(x => x.Server.Id);
        })
        .ForMember(x => x.ServerName, o =>
        {
          o.PreCondition(x => x.Server != null);
          o.MapFrom(x => x.Server.Name);
        });

      // Unlike the thin model, DepartmentName is filled from Department.Path here, not from
      // Department.Name.
      cfg.CreateMap<Equipment, EquipmentDriverInfoModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.Description, o => o.MapFrom(x => x.Description))
        .ForMember(x => x.DepartmentName, o => o.MapFrom(x => x.Department.Path))
        .ForMember(x => x.DriverIdentifier, o => o.MapFrom(x => x.DriverIdentifier))
        .ForMember(x => x.ServerId, o =>
        {
          o.PreCondition(x => x.Server != null);
          o.MapFrom(x => x.Server.Id);
        })
        .ForMember(x => x.ServerName, o =>
        {
          o.PreCondition(x => x.Server != null);
          o.MapFrom(x => x.Server.Name);
        })
        .ForMember(x => x.Driverinfo, o =>
        {
          o.PreCondition(x => x.Server != null);
          // The driver info joins the server name and driver name with a slash. For example,
          // server "S1" and driver "drv" give "S1/drv". Without a server the member is skipped
          // entirely.
          o.MapFrom(x => x.Server.Name + "/" + x.DriverName);
        });

      cfg.CreateMap<Equipment, EquipmentMainChannelModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.DriverIdentifier, o => o.MapFrom(x => x.DriverIdentifier))
        .ForMember(x => x.InventoryNumber, o => o.MapFrom(x => x.InventoryNumber))
        .ForMember(x => x.MainChannel, o => o.MapFrom(x => x.MainChannel));
      
      cfg.CreateMap<Equipment, EquipmentInventoryNumberModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.DriverIdentifier, o => o.MapFrom(x => x.DriverIdentifier))
        .ForMember(x => x.InventoryNumber, o => o.MapFrom(x => x.InventoryNumber));

      // EnterprisePath takes the department's ShortPath.
      cfg.CreateMap<Equipment, EquipmentWithPath>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.DriverIdentifier, o => o.MapFrom(x => x.DriverIdentifier))
        .ForMember(x => x.EnterprisePath, o => o.MapFrom(x => x.Department.ShortPath));
        
      cfg.CreateMap<Equipment, EquipmentShortModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.Description, o => o.MapFrom(x => x.Description))
        .ForMember(x => x.DepartmentName, o => o.MapFrom(x => x.Department.Name))
        .ForMember(x => x.EquipmentGroups, o => o.MapFrom(x => x.EquipmentGroups))
        .ForMember(x => x.ShortPath, o => o.MapFrom(x => x.Department.ShortPath));

      // Lets collections of working-center reference books become id/name pairs wherever an
      // IdNameModel target is needed.
      cfg.CreateMap<ReferenceBookOfGroupOfWorkingCenters, IdNameModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name));

      // The Include call declares EquipmentWithChannelsModel as a derived destination. Mapping to
      // that type then reuses all the member rules below, and its own map only adds the channel
      // members.
      cfg.CreateMap<Equipment, EquipmentModel>()
        .Include<Equipment, EquipmentWithChannelsModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.DepartmentId, o => o.MapFrom(x => x.Department.Id))
        .ForMember(x => x.DepartmentName, o => o.MapFrom(x => x.Department.ShortPath))
        .ForMember(x => x.DriverIdentifier, o => o.MapFrom(x => x.DriverIdentifier))
        .ForMember(x => x.Model, o => o.MapFrom(x => x.Model))
        .ForMember(x => x.InventoryNumber, o => o.MapFrom(x => x.InventoryNumber))
        .ForMember(x => x.Description, o => o.MapFrom(x => x.Description))
        .ForMember(x => x.GroupIds, o => o.MapFrom(x => x.Groups))
        .ForMember(x => x.EquipmentGroupIds, o => o.MapFrom(x => x.EquipmentGroups))
        .ForMember(x => x.EquipmentGroupNames, o => o.MapFrom(x => x.EquipmentGroups))
        .ForMember(x => x.ServerId, o =>
        {
          o.PreCondition(x => x.Server != null);
          o.MapFrom(x => x.Server.Id);
        })
        .ForMember(x => x.ServerName, o =>
        {
          o.PreCondition(x => x.Server != null);
          o.MapFrom(x => x.Server.Name);

        })
        .ForMember(x => x.Driverinfo, o =>
        {
          o.PreCondition(x => x.Server != null);
          o.MapFrom(x => x.Server.Name + "/" + x.DriverName);
        })
        .ForMember(x => x.MainChannel, o => o.MapFrom(x => x.MainChannel))
        .ForMember(x => x.ReleaseCountingType, o => o.MapFrom(x => x.ReleaseCountingType))
        .ForMember(x => x.ReleaseDiscreteness, o => o.MapFrom(x => x.ReleaseDiscreteness))
        .ForMember(x => x.NormativeReleaseDiscreteness, o => o.MapFrom(x => x.NormativeReleaseDiscreteness))
        .ForMember(x => x.ReleaseQualityMark, o => o.MapFrom(x => x.ReleaseQualityMark))
        .ForMember(x => x.StaffRoles, o => o.MapFrom(x => x.AssignedStaff)) 
        .ForMember(x => x.ThreeDModelId, o => o.MapFrom(x => x.ThreeDModel.Id))
        .ForMember(x => x.ThreeDModelName, o => o.MapFrom(x => x.ThreeDModel.Name))
        .ForMember(x => x.IgnoredInSummaryStateChannels, o => o.MapFrom(x => x.IgnoredInSummaryStateChannels))
        .ForMember(x => x.ForemanMustConfirmIncompleteJobClose, o => o.MapFrom(x => x.ForemanMustConfirmIncompleteJobClose))
        .ForMember(x => x.ForemanMustConfirmDisorderedJobStart, o => o.MapFrom(x => x.ForemanMustConfirmDisorderedJobStart))
        .ForMember(x => x.AllowMultipleTasksSimultaneously, o => o.MapFrom(x => x.AllowMultipleTasksSimultaneously))
        .ForMember(x => x.ProhibitedJobStartWhenAnotherJobIsSuspended, o => o.MapFrom(x => x.ProhibitedJobStartWhenAnotherJobIsSuspended))
        .ForMember(x => x.AllowMultiplePersonalShifts, o => o.MapFrom(x => x.AllowMultiplePersonalShifts))
        .ForMember(x => x.AllowMultipleForemanShifts, o => o.MapFrom(x => x.AllowMultipleForemanShifts))
        .ForMember(x => x.UseMachineStatisticsOutput, o => o.MapFrom(x => x.UseMachineStatisticsOutput))
        .ForMember(x => x.InheritedAvailableToAll, o => o.MapFrom(x => false))
        .ForMember(x => x.InheritedGroups, o => o.MapFrom(x => string.Empty))
        .ForMember(x => x.CounterIncrementType, o => o.MapFrom(x => x.CounterIncrementType))
        .ForMember(x => x.Manufacturer, o => o.MapFrom(x => x.Manufacturer))
        .ForMember(x => x.ControlSystem, o => o.MapFrom(x => x.ControlSystem))
        .ForMember(x => x.SpecifyChannelNumberOnJobStart, o => o.MapFrom(x => x.SpecifyChannelNumberOnJobStart))
          .AfterMap((e, x) =>
            {
              // Equipment that does not inherit keeps the defaults set above. If it does inherit,
              // the settings are looked up for the parent unit, and the "as" cast passes null when
              // the parent does not implement IAvailableToTheGroupStructuralUnit.
              if (e.Inherit)
              {
                var ats = availabilitySettingsService.GetAvailabilitySettings(e.ParentUnit as IAvailableToTheGroupStructuralUnit);
                // When the service returns null, the result is false and an empty string. Group
                // names ["A", "B"] become "A, B".
                x.InheritedAvailableToAll = ats?.AvailableToAll ?? false;
                x.InheritedGroups = ats != null ? string.Join(", ", ats.GroupNames) : string.Empty;
              }
            }
          );

      // All three channel members come from the same GetDevices(DriverDeviceClass.Channel) result.
      // Each element is converted by a different Device map: ChannelDetailInfo, int for the
      // identifier, and string for the name.
      cfg.CreateMap<Equipment, EquipmentWithChannelsModel>()
        .ForMember(x => x.ChannelInfoList, o => o.MapFrom(x => x.GetDevices(DriverDeviceClass.Channel)))
        .ForMember(x => x.ChannelNumbers, o => o.MapFrom(x => x.GetDevices(DriverDeviceClass.Channel)))
        .ForMember(x => x.ChannelNames, o => o.MapFrom(x => x.GetDevices(DriverDeviceClass.Channel)))
        .AfterMap((e, x) =>
            {
              // This repeats the base map's inherited-availability logic, so the channel model
              // gets the same InheritedAvailableToAll and InheritedGroups values.
              if (e.Inherit)
              {
                var ats = availabilitySettingsService.GetAvailabilitySettings(e.ParentUnit as IAvailableToTheGroupStructuralUnit);
                x.InheritedAvailableToAll = ats?.AvailableToAll ?? false;
                x.InheritedGroups = ats != null ? string.Join(", ", ats.GroupNames) : string.Empty;
              }
            });
      
      cfg.CreateMap<Equipment, EquipmentOperatorShortModel>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.DepartmentName, o => o.MapFrom(x => x.Department.Name))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.Description, o => o.MapFrom(x => x.Description));

      cfg.CreateMap<Equipment, EquipmentsWithShiftsDto>()
        .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.DepartmentName, o => o.MapFrom(x => x.Department.Name))
        .ForMember(x => x.InventoryNumber, o => o.MapFrom(x => x.InventoryNumber))
        .ForMember(x => x.Shifts, o => o.Ignore());

      // This DTO takes DriverInfo from DriverName alone, without the "server/driver" form used in
      // EquipmentModel.
      cfg.CreateMap<Equipment, OperatorEquipmentDto>()
        .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.Description, o => o.MapFrom(x => x.Description))
        .ForMember(x => x.Department, o => o.MapFrom(x => x.Department.Name))
        .ForMember(x => x.DriverInfo, o => o.MapFrom(x => x.DriverName))
        .ForMember(x => x.ServerName, o => o.MapFrom(x => x.Server.Name))
        .ForMember(x => x.AllowMultipleTasksSimultaneously, o => o.MapFrom(x => x.AllowMultipleTasksSimultaneously))
        .ForMember(x => x.ForemanMustConfirmDisorderedJobStart, o => o.MapFrom(x => x.ForemanMustConfirmDisorderedJobStart))
        .ForMember(x => x.ForemanMustConfirmIncompleteJobClose, o => o.MapFrom(x => x.ForemanMustConfirmIncompleteJobClose));

      // Converts each Group in a collection to its Id, which gives the id lists, such as GroupIds,
      // seen above.
      cfg.CreateMap<Group, long>().ConvertUsing(x => x.Id);
      // Turns a whole group collection into one comma-separated string of names. An empty
      // collection gives an empty string.
      cfg.CreateMap<IEnumerable<Group>, string>().ConvertUsing(x => string.Join(", ", x.Select(gr => gr.Name)));

      cfg.CreateMap<ReferenceBookOfGroupOfWorkingCenters, long>().ConvertUsing(x => x.Id);
      cfg.CreateMap<IEnumerable<ReferenceBookOfGroupOfWorkingCenters>, string>().ConvertUsing(x => string.Join(", ", x.Select(gr => gr.Name)));

      // Device identifiers serve as channel numbers.
      cfg.CreateMap<Device, ChannelDetailInfo>()
        .ForMember(x => x.ChannelNumber, o => o.MapFrom(x => x.Identifier))
        .ForMember(x => x.ChannelName, o => o.MapFrom(x => x.Name))
        .ForMember(x => x.IsUsedInSummaryState, o => o.MapFrom(x => !((x.Owner as Equipment).IgnoredInSummaryStateChannels).Contains(x.Identifier)));

      // These two converters let the channel collections above become plain lists of numbers or
      // names.
      cfg.CreateMap<Device, int>().ConvertUsing(x => x.Identifier);
      cfg.CreateMap<Device, string>().ConvertUsing(x => x.Name);
    }
    
    /// <summary>
    /// Maps one Equipment to any destination type configured above. The type argument chooses which
    /// CreateMap applies.
    /// </summary>
    public T Map<T>(Equipment equipment)
    {
      return Map<Equipment, T>(equipment);
    }

    /// <summary>
    /// Receives the availability settings service that the inherited-availability AfterMap
    /// callbacks use.
    /// </summary>
    public EquipmentMapper(IAvailabilitySettingsService availabilitySettingsService)
    {
      this.availabilitySettingsService = availabilitySettingsService;
    }
  }
}
