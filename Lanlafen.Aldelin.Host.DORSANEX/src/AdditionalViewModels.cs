/*
 * Builds display trees and holds the filter and transfer types used by the host's views. Product
 * and technology version trees build their child nodes in their constructors. TreeBuilder walks
 * enterprise, site, department, equipment and module through paired Build and BuildChildren
 * overloads, and passes each node through AfterBuild. VibrationTreeBuilder keeps only
 * vibration-controller modules, adds channel leaves and wraps nodes as expanded. The rest are
 * plain filters and DTOs, an AutoMapper configuration that copies between filter types, and
 * helpers that classify period types and rank state cover types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using AutoMapper;
using DORSANEX.Core;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.Settings;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class VersionsOfProductTreeViewModel : VersionsBaseTreeViewModel
{
    /// <summary>
    /// The root node is of type Main. Its children are the product versions sorted ascending by
    /// VersionNumber, each made by the base CreateChild with an empty string array.
    /// </summary>
    public VersionsOfProductTreeViewModel(ReferenceBookOfProducts referenceBookOfProducts)
        : base(referenceBookOfProducts.Id, referenceBookOfProducts.Name, VersionsType.Main, null)
    {
        Items = referenceBookOfProducts
            .Versions.OrderBy(v => v.VersionNumber).ToList()!
            .Select(CreateChild);
    }

    /// <summary>
    /// Wraps the two-argument base CreateChild so it can be passed to Select as a method group.
    /// </summary>
    private VersionsBaseTreeViewModel CreateChild(ProductVersion v)
        => CreateChild(Array.Empty<string>(), v);
}

public class VersionsOfTechnologyTreeViewModel : VersionsBaseTreeViewModel
{
    /// <summary>
    /// Null on the technology root node; on each version node it holds that version's lifecycle
    /// state.
    /// </summary>
    public LifeCycleState? State { get; set; }

    /// <summary>
    /// Builds a version leaf whose text is the version number as a string; Items is not set here.
    /// </summary>
    public VersionsOfTechnologyTreeViewModel(TechnologyVersion technologyVersion)
        : base(technologyVersion.Id, technologyVersion.VersionNumber.ToString(), VersionsType.Version, null)
    {
        State = technologyVersion.LifeCycleState;
    }

    /// <summary>
    /// Builds the technology root. Unlike the product tree, versions keep the collection's own
    /// order, and ToArray creates all child nodes at construction time.
    /// </summary>
    public VersionsOfTechnologyTreeViewModel(Technology technology)
        : base(technology.Id, technology.Name, VersionsType.Main, null)
    {
        State = null;
        Items = technology.Versions.Select(c => new VersionsOfTechnologyTreeViewModel(c)).ToArray();
    }
}

public class TreeBuilder
{
    /// <summary>
    /// Uses the runtime class name, so a subclass instance gets its own class name and not the
    /// declared parameter type.
    /// </summary>
    protected string GetTreeItemType(object o)
    {
        return o.GetType().Name;
    }

    /// <summary>
    /// Only Enterprise nodes get Indigo; every other object, including null, falls to Black.
    /// </summary>
    protected virtual string GetColorByType(object o)
    {
        if (o is Enterprise)
        {
            return "color: Indigo";
        }
        else
        {
            return "color: Black";
        }
    }

    /// <summary>
    /// Patterns are tested top to bottom and the first match wins; any type not listed gets
    /// FontAwesomeIcon.None.
    /// </summary>
    protected virtual FontAwesomeIcon GetIconByType(object o)
    {
        return o switch
        {
            Enterprise => FontAwesomeIcon.University,
            Site => FontAwesomeIcon.Building,
            DORSANEXDepartment => FontAwesomeIcon.Sitemap,
            Equipment => FontAwesomeIcon.Gavel,
            EquipmentModule => FontAwesomeIcon.Inbox,
            _ => FontAwesomeIcon.None,
        };
    }

    public virtual TreeItem Build(Enterprise enterprise)
    {
        // The initializer runs in order, so the whole subtree under Items is built before the icon
        // and style of this node are set.
        var item = new TreeItem()
        {
            Id = enterprise.Id.ToString(),
            Text = enterprise.Name,
            Type = GetTreeItemType(enterprise),
            Items = BuildChildren(enterprise),
            IconSrc = GetIconByType(enterprise).GetFullClass(),
            Style = GetColorByType(enterprise),
        };
        // Build returns whatever AfterBuild returns, so a derived builder can replace the node
        // before the parent list stores it.
        return AfterBuild(item);
    }

    public virtual IList<TreeItem> BuildChildren(Enterprise enterprise)
    {
        // Each site goes through the explicit cast to Site, which throws InvalidCastException for
        // an element that is not a Site.
        return enterprise.Sites.Select(s => Build((Site)s)).ToList();
    }

    public virtual TreeItem Build(Site site)
    {
        var item = new TreeItem()
        {
            Id = site.Id.ToString(),
            Text = site.Name,
            Type = GetTreeItemType(site),
            Items = BuildChildren(site),
            IconSrc = GetIconByType(site).GetFullClass(),
            Style = GetColorByType(site),
        };
        return AfterBuild(item);
    }

    public virtual IList<TreeItem> BuildChildren(Site site)
    {
        return site.Departments.Select(d => Build(d)).ToList();
    }

    public virtual TreeItem Build(DORSANEXDepartment department)
    {
        var item = new TreeItem()
        {
            Id = department.Id.ToString(),
            Text = department.Name,
            Type = GetTreeItemType(department),
            Items = BuildChildren(department),
            IconSrc = GetIconByType(department).GetFullClass(),
            Style = GetColorByType(department),
        };
        return AfterBuild(item);
    }

    public virtual IList<TreeItem> BuildChildren(DORSANEXDepartment department)
    {
        // Child departments come first and equipment after them; Build recurses once for each
        // level of department nesting.
        var departments = department.Departments.Select(d => Build(d)).ToList();
        departments.AddRange(department.Equipments.Select(e => Build(e)));
        return departments;
    }

    public virtual TreeItem Build(Equipment equipment)
    {
        var item = new TreeItem()
        {
            Id = equipment.Id.ToString(),
            Text = equipment.Name,
            Type = GetTreeItemType(equipment),
            Items = BuildChildren(equipment),
            IconSrc = GetIconByType(equipment).GetFullClass(),
            Style = GetColorByType(equipment),
        };
        return AfterBuild(item);
    }

    public virtual IList<TreeItem> BuildChildren(Equipment equipment)
    {
        return equipment.EquipmentModules.Select(m => Build(m)).ToList();
    }

    public virtual TreeItem Build(IEquipmentModuleBase module)
    {
        var item = new TreeItem()
        {
            Id = module.Id.ToString(),
            Text = module.Name,
            Type = GetTreeItemType(module),
            Items = BuildChildren(module),
            IconSrc = GetIconByType(module).GetFullClass(),
            Style = GetColorByType(module),
        };
        return AfterBuild(item);
    }

    /// <summary>
    /// In the base tree, modules are leaves with Items set to null, not to an empty list, so
    /// consumers of Items must handle null.
    /// </summary>
    public virtual IList<TreeItem> BuildChildren(IEquipmentModuleBase module)
    {
        return null;
    }

    /// <summary>
    /// Extension hook that runs on every node built by a Build overload; the base version returns
    /// the same instance unchanged.
    /// </summary>
    public virtual TreeItem AfterBuild(TreeItem item)
    {
        return item;
    }
}

/// <summary>
/// Node shape produced by the builders; Items is null on module leaves and on vibration channels.
/// </summary>
public class TreeItem
{
    public string Id { get; set; }

    public string Text { get; set; }

    public string IconSrc { get; set; }

    public string Type { get; set; }

    public string Style { get; set; }

    public IList<TreeItem> Items { get; set; }
}

public class VibrationTreeBuilder : TreeBuilder
{
    public override IList<TreeItem> BuildChildren(Equipment equipment)
    {
        // Keeps only modules whose root device class is VibrationController; other modules are
        // left out of the equipment's children.
        return equipment.EquipmentModules.Where(m => m.RootDevice.Class == Lanlafen.DORSANEX.Contracts.DriverDeviceClass.VibrationController).Select(m => Build(m)).ToList();
    }

    public override TreeItem Build(IEquipmentModuleBase module)
    {
        // base.Build calls the virtual BuildChildren and AfterBuild, so this node gets channel
        // children and comes back already wrapped as expanded.
        var item = base.Build(module);
        // Type is set after AfterBuild has run, so the value lands on the returned wrapper and
        // overrides the class name that base.Build put there.
        item.Type = "VibrationController";
        return item;
    }

    public override IList<TreeItem> BuildChildren(IEquipmentModuleBase module)
    {
        // Each child device becomes a Channel leaf. These are created directly and not through
        // Build, so they skip AfterBuild and are not expanded. SingleOrDefault throws if a device
        // has more than one attribute named Name.
        return module.RootDevice.Children.Select(c => new TreeItem()
        {
            Id = c.Identifier.ToString(),
            Text = c.Attributes.SingleOrDefault(a => a.Name == "Name").Value,
            Type = "Channel",
            IconSrc = FontAwesomeIcon.Cog.GetFullClass(),
            Style = "color: Red",
        }).ToList();
    }

    /// <summary>
    /// Every enterprise, site, department, equipment and module node built by this builder comes
    /// back as an expanded copy.
    /// </summary>
    public override TreeItem AfterBuild(TreeItem item)
    {
        return new TreeItemExpanded(item)
        {
            Expanded = true,
        };
    }

    /// <summary>
    /// Adds an Expanded flag by copying all five scalar properties. Items is copied by reference,
    /// so the wrapper shares the original's child list.
    /// </summary>
    private class TreeItemExpanded : TreeItem
    {
        public bool Expanded { get; set; }

        public TreeItemExpanded(TreeItem item)
        {
            Id = item.Id;
            Text = item.Text;
            Type = item.Type;
            IconSrc = item.IconSrc;
            Style = item.Style;
            Items = item.Items;
        }
    }
}

public class AnalyticFilter
{
    public FilterPeriodType PeriodType { get; set; }
    private DateTimeOffset dateTimeFrom;
    private DateTimeOffset dateTimeUntil;
    public int? LastNPeriods { get; set; }

    public DateTimeOffset DateTimeFrom
    {
        get => dateTimeFrom;
        set => dateTimeFrom = value;
    }

    public DateTimeOffset DateTimeUntil
    {
        get => dateTimeUntil;
        set => dateTimeUntil = value;
    }
}

public class DepartmentComplexFilter : EventLogBaseFilter
{
    /// <summary>
    /// Are all states included or only durable?
    /// </summary>
    public bool IncludeAllStates { get; set; }

    /// <summary>
    /// Is there an extra levels for downtimes?
    /// </summary>
    public bool GroupByDowntimeType { get; set; }
}

/// <summary>
/// Departments starts as an empty list, so an unset filter has no department ids rather than null.
/// </summary>
public class DepartmentEventFilter : StateTypeEventFilter, IDepartmentEventFilter
{
    public List<long> Departments { get; set; } = new List<long>();
}

public class DepartmentWithProgramEventFilter : DepartmentEventFilter
{
    public long[] ProcessingPrograms { get; set; }= Array.Empty<long>();
}

public class DriverLocalizationInfoModel
{
    public string Current { get; set; }
    public KeyValuePair<string, string>[] Supported { get; set; }
    public string Default { get; set; }
}

/// <summary>
/// These lists have no initializer, so they stay null unless the caller sets them.
/// </summary>
public class EquipmentDowntimeDataFilter : EventLogBaseGridFilter
{
    public List<DowntimeStatus> DowntimeStatuses { get; set; }
    public List<DowntimeStopClass> DowntimeStopClasses { get; set; }
    public TimeSpan? MinDuration { get; set; }
}

public class EquipmentEventFilter : EventLogBaseFilter
{
    /// <summary>
    /// Equipments to build timeline for.
    /// </summary>
    public List<long> Equipments { get; set; }= new List<long>();
}

public class EquipmentStateTypesFilter : EventLogBaseFilter
{
}

public class EventLogBaseFilterMapper : BaseMapper
{
    /// <summary>
    /// Same-type maps let a filter be copied into a new instance. The map to KpiContextFilter
    /// ignores KpiContext, so that property keeps its default of 0.
    /// </summary>
    protected override void BuildMapConfiguration(IMapperConfigurationExpression cfg)
    {
        cfg.CreateMap<EventTypeFilter, EventTypeFilter>();
        cfg.CreateMap<FilterPeriod, FilterPeriod>();
        cfg.CreateMap<KpiMultipleContextFilter, KpiMultipleContextFilter>();
        cfg.CreateMap<EventLogBaseFilter, KpiContextFilter>()
            .ForMember(x => x.KpiContext, opt => opt.Ignore());
        cfg.CreateMap<EventLogBaseFilter, EventLogBaseFilter>();
    }

    /// <summary>
    /// The source type is fixed as EventLogBaseFilter. Of the maps above, T can therefore be
    /// KpiContextFilter or EventLogBaseFilter.
    /// </summary>
    public T Map<T>(EventLogBaseFilter filter)
    {
        return Map<EventLogBaseFilter, T>(filter);
    }
}

public class EventLogBaseGridFilter : EventLogBaseFilter
{
    public GridRequestOptions GridOptions { get; set; }
}

public class EventLogGridWithProgramFilter : EventLogBaseGridFilter
{
    public long[] ProcessingPrograms { get; set; }
}

public class EventLogGridWithProgramNameFilter : EventLogBaseGridFilter
{
    public string[] ControlPrograms { get; set; }
}

public class EventLogWithProgramNameFilter : EventLogBaseFilter
{
    public string[] ControlPrograms { get; set; } = Array.Empty<string>();
}

public class EventTypeFilter
{
    public EventStateType Id { get; set; }
    public bool IsExpanded { get; set; }
}

public class FilterPeriod
{
    /// <summary>
    /// Shared instance with every property at its default; the init-only setters keep it from being
    /// changed after creation.
    /// </summary>
    public static readonly FilterPeriod Empty = new FilterPeriod();

    public FilterPeriodType Id { get; init; }

    /// <summary>
    /// Obsolete. Left for backwards compatibility with UI code.
    /// </summary>
    [Obsolete("Left for backwards compatibility with UI code.")]
    public long? ShiftId { get; init; }

    /// <summary>
    /// Reads the obsolete ShiftId, so callers get the shift id without using the obsolete member
    /// themselves.
    /// </summary>
    public long? ShiftNameId => ShiftId;
}

public static class FilterPeriodTypeExtensions
{
    /// <summary>
    /// Null counts as whole days. The nine listed types return true and any other value returns
    /// false; for example, CurrentWeek gives true.
    /// </summary>
    public static bool IsWholeNumberOfDays(this FilterPeriodType? periodType)
    {
        if (periodType is null)
            return true;

        return periodType switch
        {
            FilterPeriodType.CurrentMonth => true,
            FilterPeriodType.CurrentWeek => true,
            FilterPeriodType.Day => true,
            FilterPeriodType.LastNDays => true,
            FilterPeriodType.Month => true,
            FilterPeriodType.Today => true,
            FilterPeriodType.Week => true,
            FilterPeriodType.WorkWeek => true,
            FilterPeriodType.Yesterday => true,
            _ => false,
        };
    }
}

public class IndicatorsEventFilter : EventLogBaseFilter
{
    public long[] Indicators { get; set; } = Array.Empty<long>();
    /// <summary>
    /// Data is included by default, while every other Include flag defaults to false.
    /// </summary>
    public bool IncludeData { get; set; } = true;
    public bool IncludeValueRange { get; set; }
    public bool IncludeNominal { get; set; }
    public bool IncludeThreshold { get; set; }

    public bool IncludeValidationState { get; set; }
}

public class IndicatorsEventGridFilter : EventLogBaseGridFilter
{
    public List<long> Indicators { get; set; }
}

public class JobsMonitoringInfoFilter
{
    public long[] WorkCenterIds { get; set; }
    public WorkCenterMonitoring.ProductionQuantityType[] JobProductionTypes { get; set; }
    public WorkCenterMonitoring.ProductionQuantityType[] ShiftProductionTypes { get; set; }
}

public class KpiContextFilter : EventLogBaseFilter
{
    public long KpiContext { get; set; }
}

public class KpiMultipleContextFilter : EventLogBaseFilter
{
    public long[] KpiContexts { get; set; }
}

public class NameSnapshotItemPairInfoViewModel
{
    public string Name { get; set; }
    public string DriverName { get; set; }
    public string Formula { get; set; }
}

public class OperatorOrderRequestFilter
{
    public long EquipmentId { get; set; }
}

public class PlanActualAnalysisV2Filter : EventLogBaseFilter
{
    public bool IncludeWholeJob { get; set; }
}

public class SelectedShiftsFilter : EventLogBaseFilter
{
}

public class ShiftsFilter
{
    /// <summary>
    /// IsEmpty returns true for this instance, because ShiftNameIds defaults to an empty array and
    /// breaks default to excluded.
    /// </summary>
    public static readonly ShiftsFilter Empty = new();

    /// <summary>
    /// Both conditions must hold: no shift ids combined with IncludeBreaksBetweenShifts set to true
    /// is not empty.
    /// </summary>
    public bool IsEmpty() => ShiftNameIds.Count == 0 && !IncludeBreaksBetweenShifts;

    public IReadOnlyList<long> ShiftNameIds { get; init; } = Array.Empty<long>();
    public bool IncludeBreaksBetweenShifts { get; init; }
}

public class ShowJobTypesFilter : EventLogBaseFilter
{
}

public class ExcelNotificationReportViewModel
{
    public Guid TemplateGuid { get; set; }

    public long Id { get; set; }

    public PeriodType Period { get; set; }

    public int Count { get; set; }

    public TimeSpan? EndTime { get; set; }

    public NotificationReportType Type { get; set; }

    public string TemplateSettings { get; set; }

    public bool SplitReportByDepartments { get; set; }
}

public class SignalHandlerDto
{
    public long Id { get; set; }
    public long SignalId { get; set; }
    public long MessageTemplateId { get; set; }
    public int TransportType { get; set; }

    /// <summary>
    /// Validation fails when Name is missing, and the error message comes from the localized
    /// SignalHandlerNameRequired resource.
    /// </summary>
    [Required(ErrorMessageResourceType = typeof(LocalizationResources), ErrorMessageResourceName = nameof(LocalizationResources.SignalHandlerNameRequired))]
    public string Name { get; set; }
    public string Description { get; set; }

    public IEnumerable<ExcelNotificationReportViewModel> EmailHandlerReportSettings { get; set; }

    public IEnumerable<long> UserIds { get; set; }
}

public static class StateCoverTypeHelper
{
    /// <summary>
    /// Array order is the priority order, from highest (Maintenance) to lowest (Undefined).
    /// </summary>
    private static StateCoverType[] priorityOrderedStateCoverTypes = new[]
    {
        StateCoverType.Maintenance,
        StateCoverType.Innovation,
        StateCoverType.Adjustment,
        StateCoverType.Undefined,
    };

    /// <summary>
    /// Output follows the priority order, drops duplicates and drops values missing from the list
    /// above. For example, Undefined, Maintenance, Maintenance gives Maintenance, Undefined. The
    /// result is lazy and enumerates the input once for each priority entry.
    /// </summary>
    public static IEnumerable<StateCoverType> GetPrioritizedStateCoverTypes(IEnumerable<StateCoverType> stateCoverTypes)
    {
        return priorityOrderedStateCoverTypes.Where(x => stateCoverTypes.Contains(x));
    }

    /// <summary>
    /// Only Maintenance, Adjustment and Innovation are mapped; any other production type throws
    /// NotImplementedException.
    /// </summary>
    public static StateCoverType ToStateCoverType(this ProductionType productionType)
    {
        return productionType switch
        {
            ProductionType.Maintenance => StateCoverType.Maintenance,
            ProductionType.Adjustment => StateCoverType.Adjustment,
            ProductionType.Innovation => StateCoverType.Innovation,
            _ => throw new NotImplementedException(),
        };
    }
}
