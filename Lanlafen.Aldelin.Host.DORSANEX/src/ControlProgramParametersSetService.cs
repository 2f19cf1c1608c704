/*
 * Builds read models for a control program parameter set and copies parameter values from one set
 * to another. Linked work centers and work center groups come from link queries; single work
 * centers are then trimmed to those that equipmentDataService reports as available. The indicator,
 * control program and linkable-item queries are each run once. They are turned into in-memory
 * arrays or sequences and returned through AsQueryable. CopyParameterValues pairs source and
 * target parameters by name and takes one of two paths: numeric parameters copy their threshold
 * values one per threshold descriptor, and text parameters copy their text value. Unless it is a
 * dry run, the copy first checks that the target set is not linked to an active control program
 * version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class ControlProgramParametersSetService : IControlProgramParametersSetService
{
    /// <summary>
    /// Narrows the work center entries of a linked structure list to the ids that the equipment
    /// service returns as available. Group entries are ignored here and checked by the caller.
    /// </summary>
    private HashSet<long> GetAvailableWorkCenterIds(WorkCenterGroupItemModel[] structureDtos)
    {
        // Distinct keeps the id list short when the same work center is linked more than once.
        var workCenterIds = structureDtos
            .Where(model => model.Type == WorkCenterGroupItemType.WorkCenter)
            .Select(model => model.Id)
            .Distinct()
            .ToArray();

        // Подгружаем только доступные участки
        var availableWorkCenterIds = equipmentDataService.GetAvailableEquipments<EquipmentIdent>(workCenterIds)
            .Select(x => x.Id)
            .ToArray();

        // The collection expression builds the HashSet the caller uses for Contains lookups, and
        // any repeated ids collapse into one.
        return [..availableWorkCenterIds];
    }

    /// <summary>
    /// Maps each stored link of the set to a flat model. A link is read as a work center when
    /// WorkCenter is set, otherwise as a group, and the group branch relies on Group being
    /// non-null.
    /// </summary>
    private WorkCenterGroupItemModel[] GetLinkedStructuresInternal(long parameterSetId)
    {
        // AsEnumerable moves the projection into memory, so the null checks and the
        // Department.Path read run on loaded objects rather than in the query.
        return Query.All<ParameterSetToStructureLink>()
            .Where(link => link.ParameterSet.Id == parameterSetId)
            .AsEnumerable()
            .Select(link => new WorkCenterGroupItemModel
            {
                Id = link.WorkCenter != null ? link.WorkCenter.Id : link.Group!.Id,
                Name = link.WorkCenter != null ? link.WorkCenter.Name : link.Group!.Name,
                Type = link.WorkCenter != null ? WorkCenterGroupItemType.WorkCenter : WorkCenterGroupItemType.WorkCenterGroup,

                // Пустая строка проставит хвост
                Path = link.WorkCenter != null ? link.WorkCenter.Department.Path : string.Empty
            })
            .ToArray();
    }

    /// <summary>
    /// Returns the linked structures that are shown for the set: every group, plus the work centers
    /// the equipment service reports as available.
    /// </summary>
    public WorkCenterGroupItemModel[] GetLinkedStructures(long parameterSetId)
    {
        var structureDtos = GetLinkedStructuresInternal(parameterSetId);
        var availableWorkCenterIds = GetAvailableWorkCenterIds(structureDtos);

        var items = new List<WorkCenterGroupItemModel>();
        foreach (var item in structureDtos)
        {
            // A work center whose id was not returned as available fails both branches and is
            // dropped.
            if (item.Type == WorkCenterGroupItemType.WorkCenter && availableWorkCenterIds.Contains(item.Id))
            {
                // Добавляем доступные участки
                items.Add(item);
            }
            else if (item.Type == WorkCenterGroupItemType.WorkCenterGroup)
            {
                // В группах показываем все участки текущие линки, даже если участок недоступен
                items.Add(item);
            }
        }

        // Sorting on Type first keeps the two kinds apart in enum order. Within each kind, entries
        // sort by department path and then by name. Groups all have an empty path, so they end up
        // sorted by name only.
        var result = items
            .OrderBy(item => item.Type)
            .ThenBy(item => item.Path)
            .ThenBy(item => item.Name)
            .ToArray();
        return result;
    }

    /// <summary>
    /// Collects every work center reachable from the set, whether linked directly or through a
    /// group, and returns the available ones as short equipment models.
    /// </summary>
    public EquipmentShortModel[] GetAvailableWorkCenters(long parameterSetId)
    {
        // ToArray loads the links once, and both projections below then run in memory over that
        // array.
        var links = Query.All<ParameterSetToStructureLink>()
            .Where(link => link.ParameterSet.Id == parameterSetId)
            .ToArray();

        // Обычные участки
        var workCenters = links
            .Where(link => link.WorkCenter != null)
            .Select(link => link.WorkCenter!.Id);

        // Участки внутри групп
        var workCentersFromGroups = links
            .Where(link => link.Group != null && link.Group.WorkCentres != null)
            .SelectMany(link => link.Group!.WorkCentres.Select(workCenter => workCenter.Id));

        // Union already removes duplicate ids, so a work center linked directly and also through a
        // group is requested once.
        var workCenterIds = workCenters
            .Union(workCentersFromGroups)
            .Distinct()
            .ToArray();

        return equipmentDataService.GetAvailableEquipments<EquipmentShortModel>(workCenterIds).ToArray();
    }
    
    /// <summary>
    /// Builds one row per parameter of the set and per linked work center, together with the
    /// indicator that ties them and the base threshold values of that parameter. Rows for
    /// unavailable work centers are left out.
    /// </summary>
    public IQueryable<ParameterSetIndicatorModel> GetIndicatorQuery(long parameterSetId)
    {
        var parameterSetQuery = Query.All<ControlProgramParametersSet>()
            .Where(parameterSet => parameterSet.Id == parameterSetId);

        // Collects the set's work centers from direct links and from the members of linked groups,
        // as id and name pairs with duplicates merged by the Union.
        var workCenterQuery = parameterSetQuery
            .SelectMany(parameterSet => parameterSet.LinkedStructures
                .Where(link => link.WorkCenter != null)
                .Select(link => new
                {
                    Id = link.WorkCenter!.Id,
                    Name = link.WorkCenter.Name!
                })
                .Union(parameterSet.LinkedStructures
                    .Where(link => link.Group != null)
                    .SelectMany(link => link.Group!.WorkCentres.Select(workCenter => new
                    {
                        Id = workCenter.Id,
                        Name = workCenter.Name!
                    }))
                )
            );

        // Lists every parameter of the set paired with each indicator linked to it. Each
        // indicator's Owner is matched later against the work center id.
        var parameterInfoQuery = Query.All<ControlProgramParameter>()
            .Where(parameter => parameter.Owner.Id == parameterSetId)
            .SelectMany(parameter => parameter.LinkedIndicators
                .Select(indicator => new
                {
                    Parameter = parameter,
                    Indicator = indicator
                }));

        // Joining on a constant key pairs every parameter with every work center, so 3 parameters
        // and 4 work centers give 12 rows.
        var parameterWorkCenterQuery = Query.All<ControlProgramParameter>()
            .Where(parameter => parameter.Owner.Id == parameterSetId)
            .Join(workCenterQuery,
                parameter => true,
                workCenter => true,
                (parameter, workCenter) => new
                {
                    Parameter = parameter,
                    WorkCenter = workCenter
                });

        // The left join keeps every parameter and work center pair. It attaches the indicator
        // whose owner is that work center and whose parameter is that parameter.
        var parameterIndicators = parameterWorkCenterQuery
            .LeftJoin(
                parameterInfoQuery,
                left => new
                {
                    WorkCenterId = left.WorkCenter.Id,
                    ParameterId = left.Parameter.Id
                },
                right => new
                {
                    WorkCenterId = right.Indicator.Owner.Id,
                    ParameterId = right.Parameter.Id
                },
                (left, right) => new
                {
                    WorkCenterId = left.WorkCenter.Id,
                    WorkCenterName = left.WorkCenter.Name,
                    IndicatorId = right.Indicator.Id,
                    IndicatorName = right.Indicator.Name,
                    ParameterId = left.Parameter.Id,
                    ParameterName = left.Parameter.Name
                }
            )
            .ToArray();

        // Pairs each parameter with every threshold descriptor, then left joins the base values,
        // which are the thresholds without a Redefinition. Each parameter therefore gets one entry
        // per descriptor, with a null Value where none is stored, ordered by the descriptor's
        // SortOrder.
        var thresholdsByParameters = dbContext.Session.Query.All<ControlProgramParameter>()
            .Where(parameter => parameter.Owner.Id == parameterSetId)
            .Join(dbContext.Session.Query.All<ThresholdDescriptor>(),
                left => 1,
                right => 1,
                (left, right) => new
                {
                    Parameter = left,
                    ThresholdDescriptor = right
                })
            .LeftJoin(dbContext.Session.Query.All<ParameterThreshold>().Where(value => value.Redefinition == null),
                left => new
                {
                    left.Parameter,
                    left.ThresholdDescriptor
                },
                right => new
                {
                    right.Parameter,
                    right.ThresholdDescriptor
                },
                (left, right) => new
                {
                    ParameterId = left.Parameter.Id,
                    ThresholdDescriptorId = left.ThresholdDescriptor.Id,
                    ThresholdDescriptorSortOrder = left.ThresholdDescriptor.SortOrder,
                    right.Value
                })
            .AsEnumerable()
            .GroupBy(item => item.ParameterId)
            .ToDictionary(group => group.Key,
                group => group
                    .OrderBy(item => item.ThresholdDescriptorSortOrder)
                    .Select(item => new ParameterThresholdBaseModel
                    {
                        ThresholdDescriptorId = item.ThresholdDescriptorId,
                        Value = item.Value
                    })
                    .ToArray()
            );

        // Only work centers that actually appear in the rows are sent to the availability check.
        var workCenterIds = parameterIndicators.Select(model => model.WorkCenterId).Distinct().ToArray();
        var availableWorkCenters = equipmentDataService.GetAvailableEquipments<EquipmentIdent>(workCenterIds).Select(workCenter => workCenter.Id).ToHashSet();

        // The Id combines parameter id and work center id through GetPairingNumber, so each row
        // gets its own key. For example, parameter 2 and work center 5 give 2 + 25 = 27.
        var result = parameterIndicators
            .Where(item => availableWorkCenters.Contains(item.WorkCenterId))
            .Select(item => new ParameterSetIndicatorModel
            {
                Id = GetPairingNumber(x: item.ParameterId, y: item.WorkCenterId),
                WorkCenter = new IdNameModel
                {
                    Id = item.WorkCenterId,
                    Name = item.WorkCenterName
                },
                Indicator = new IdNameModel
                {
                    Id = item.IndicatorId,
                    Name = item.IndicatorName
                },
                Parameter = new IdNameModel
                {
                    Id = item.ParameterId,
                    Name = item.ParameterName
                },
                Thresholds = thresholdsByParameters.TryGetValue(item.ParameterId, out var thresholds) ? thresholds : []
            });

        // The Select is deferred and runs over the array each time the returned sequence is
        // enumerated.
        return result.AsQueryable();
    }

    /// <summary>
    /// Lists what is linked to the set: control program versions linked directly, and subprogram
    /// links tied to the set. The list is ordered by version name.
    /// </summary>
    public IQueryable<ParameterSetControlProgramModel> GetControlProgramQuery(long parameterSetId)
    {
        // Distinct collapses repeated version links to the same version into one entry.
        var controlProgramVersions = Query.All<VersionOfControlProgramToParametersSetLink>()
            .Where(x => x.ParametersSet.Id == parameterSetId)
            .Select(x => x.VersionOfControlProgram)
            .Distinct()
            .ToArray();

        // The subprogram's active version is looked up after ToArray, so GetActiveVersion runs in
        // memory once per loaded link. It can be null, which leaves the subprogram file name and
        // active version id empty.
        var subprograms = Query.All<SubprogramToControlProgramVersionLink>()
            .Where(subprogramLink => subprogramLink.ParametersSetLinks.Any(x => x.ParametersSet.Id == parameterSetId))
            .Select(subprogramLink => new { Id = subprogramLink.Id, Version = subprogramLink.VersionOfControlProgram, Subprogram = subprogramLink.Subprogram })
            .ToArray()
            .Select(x => new { x.Id, x.Version, x.Subprogram, SubprogramActiveVersion = x.Subprogram.GetActiveVersion() });

        // Directly linked versions use the version id as Id, while subprogram rows use the id of
        // the subprogram link.
        var items = controlProgramVersions
            .Select(x => new ParameterSetControlProgramModel
            {
                Id = x.Id,
                ControlProgramId = x.ControlProgram.Id,
                ControlProgramVersionId = x.Id,
                ControlProgramVersionName = x.Name,
                ControlProgramFileName = x.FileName,
                ControlProgramVersionStatus = x.VersionStatus
            })
            .Union(subprograms
                .Select(x => new ParameterSetControlProgramModel
                {
                    Id = x.Id,
                    ControlProgramId = x.Version.ControlProgram.Id,
                    ControlProgramVersionId = x.Version.Id,
                    ControlProgramVersionName = x.Version.Name,
                    SubprogramId = x.Subprogram.Id,
                    SubprogramName = x.Subprogram.Name,
                    SubprogramFileName = x.SubprogramActiveVersion?.FileName,
                    SubprogramActiveVersionId = x.SubprogramActiveVersion?.Id,
                    ControlProgramVersionStatus = x.Version.VersionStatus
                })
            )
            .OrderBy(x => x.ControlProgramVersionName);

        return items.AsQueryable();
    }

    /// <summary>
    /// Offers items not yet linked to the set: either active control program versions or subprogram
    /// links of active versions, as selectorType chooses.
    /// </summary>
    public IQueryable<ParameterSetLinkableItemModel> GetLinkableItemQuery(long parameterSetId, ControlProgramSelectorType selectorType)
    {
        if (selectorType == ControlProgramSelectorType.ControlProgramVersion)
        {
            return Query.All<VersionOfControlProgram>()
                .Where(version => version.VersionStatus == Status.Active
                    && !version.LinkedParameterSets.Any(link => link.ParametersSet.Id == parameterSetId))
                .Select(version => new ParameterSetLinkableItemModel
                {
                    Id = version.Id,
                    Name = version.Name,
                    Type = selectorType,
                    ControlProgramVersionId = version.Id
                });
        }
        else if (selectorType == ControlProgramSelectorType.Subprogram)
        {
            // Subprogram candidates are named "version / subprogram". Their Id is filled in only
            // after loading, because it is computed in C#.
            return Query.All<SubprogramToControlProgramVersionLink>()
                .Where(subprogramLink => subprogramLink.VersionOfControlProgram.VersionStatus == Status.Active
                    && !subprogramLink.ParametersSetLinks.Any(link => link.ParametersSet.Id == parameterSetId))
                .Select(subprogramLink => new ParameterSetLinkableItemModel
                {
                    Name = $"{subprogramLink.VersionOfControlProgram.Name} / {subprogramLink.Subprogram.Name}",
                    Type = selectorType,
                    ControlProgramVersionId = subprogramLink.VersionOfControlProgram.Id,
                    SubprogramId = subprogramLink.Subprogram.Id
                })
                .ToArray()
                .Select(x =>
                {
                    // Pairs version id and subprogram id into one key, with a missing subprogram
                    // id counted as 0. For example, version 5 with subprogram 2 gives 25 + 5 + 2 =
                    // 32.
                    x.Id = GetPairingNumber(x.ControlProgramVersionId, x.SubprogramId.GetValueOrDefault());
                    return x;
                })
                .AsQueryable();
        }

        // Any selectorType other than the two handled above ends here.
        throw new NotSupportedException($"{nameof(ControlProgramSelectorType)} = {selectorType} is not supported.");
    }

    /// <summary>
    /// Joins the three ids with underscores. For example, version 10, subprogram 0 and work center
    /// 7 give "10_0_7".
    /// </summary>
    private static string GetRedefinitionColumnKey(long controlProgramVersionId, long subprogramId, long workCenterId)
    {
        return $"{controlProgramVersionId}_{subprogramId}_{workCenterId}";
    }

    /// <summary>
    /// Returns the distinct column descriptions for the set's parameter redefinitions: control
    /// program, version, optional subprogram and optional work center.
    /// </summary>
    public ParameterRedefinitionColumnMetadata[] GetRedefinitionColumnsMetadata(long parameterSetId)
    {
        // A redefinition hangs either on a control program version link or on a subprogram link.
        // The control program and version are read from whichever one is set.
        var query = Query.All<ControlProgramParameterRedefinition>()
            .Where(redefinition => redefinition.Parameter.Owner.Id == parameterSetId)
            .Select(redefinition => new
            {
                ControlProgram = redefinition.ControlProgramVersionLink != null
                    ? redefinition.ControlProgramVersionLink.VersionOfControlProgram.ControlProgram
                    : redefinition.SubprogramLink!.SubprogramLink.VersionOfControlProgram.ControlProgram,
                ControlProgramVersion = redefinition.ControlProgramVersionLink != null
                    ? redefinition.ControlProgramVersionLink.VersionOfControlProgram
                    : redefinition.SubprogramLink!.SubprogramLink.VersionOfControlProgram,
                Subprogram = redefinition.SubprogramLink!.SubprogramLink.Subprogram,
                WorkCenter = redefinition.WorkCenter,
            });

        // Subprogram and work center ids are cast to long? so that redefinitions without them come
        // through as null. Distinct then merges redefinitions of different parameters that share
        // the same column.
        var models = query
            .Select(item => new ParameterRedefinitionColumnMetadata
            {
                ControlProgramId = item.ControlProgram.Id,
                ControlProgramName = item.ControlProgram.Name,
                ControlProgramVersionId = item.ControlProgramVersion.Id,
                ControlProgramVersionName = item.ControlProgramVersion.Name,
                SubprogramId = (long?)item.Subprogram.Id,
                SubprogramName = item.Subprogram.Name,
                WorkCenterId = (long?)item.WorkCenter!.Id,
                WorkCenterName = item.WorkCenter.Name
            })
            .Distinct()
            .OrderBy(x => x.ControlProgramName)
            .ThenBy(x => x.SubprogramName)
            .ThenBy(x => x.WorkCenterName)
            .ToArray();

        return models;
    }

    /// <summary>
    /// Maps an ordered pair of longs to one long, and distinct pairs of non-negative values give
    /// distinct results. When x &lt; y the result is x + y², otherwise x² + x + y. For example, (3,
    /// 3) gives 9 + 3 + 3 = 15.
    /// </summary>
    private static long GetPairingNumber(long x, long y)
    {
        // Итог, который получится в данном решении, должен быть меньше чем максимальный допустимый long.
        // Потенциально можно взять строку вида {x}:{y} и каждый раз парсить её для Split().
        // Данное решение отрабатывает быстрее, так как реализовано без строк.

        if (x < y)
            return x + y * y;

        // This branch covers x >= y, including equal values.
        return x * x + x + y;
    }
    
    /// <summary>
    /// One parameter as the copy sees it. Because it is a record, two instances with the same field
    /// values compare equal, which lets it serve as a grouping key. Parameter holds the entity to
    /// write to and is null for source items.
    /// </summary>
    private record class CopyParameterItem(
        long Id,
        string Name,
        ParameterType Type,
        string? TextValue,
        ControlProgramParameter? Parameter);

    /// <summary>
    /// One parameter row with the details of a single threshold. Source rows carry the descriptor,
    /// and target rows carry the parameter and the existing threshold entity.
    /// </summary>
    private record class CopyParameterItemWithThreshold(
        long Id,
        string Name,
        ParameterType Type,
        string? TextValue,
        long? ThresholdDescriptorId,
        string? ThresholdName,
        decimal? ThresholdValue,
        ControlProgramParameter? Parameter,
        ThresholdDescriptor? ThresholdDescriptor,
        ParameterThreshold? Threshold);

    /// <summary>
    /// Injected through the constructor, which stores each dependency as given.
    /// </summary>
    private readonly IRepository<ControlProgramParametersSet> parameterSetRepository;
    private readonly IEquipmentDataService equipmentDataService;
    /// <summary>
    /// Supplies the session queries used for the threshold and copy lookups.
    /// </summary>
    private readonly IDatabaseContext dbContext;
    /// <summary>
    /// Used only to build the message when the target set cannot be changed.
    /// </summary>
    private readonly ILocalizationService<LocalizationResources> localizer;

    public ControlProgramParametersSetService(
        IRepository<ControlProgramParametersSet> parameterSetRepository,
        IEquipmentDataService equipmentDataService,
        IDatabaseContext dbContext,
        ILocalizationService<LocalizationResources> localizer)
    {
        this.parameterSetRepository = parameterSetRepository;
        this.equipmentDataService = equipmentDataService;
        this.dbContext = dbContext;
        this.localizer = localizer;
    }

    /// <summary>
    /// Expands each parameter of the source set into one row per threshold descriptor, with the
    /// stored base value or null. This way every descriptor is visited when values are copied.
    /// </summary>
    private CopyParameterItemWithThreshold[] GetSourceItems(long parameterSetId)
    {
        var availableParameters = dbContext.Session.Query.All<ControlProgramParameter>()
            .Where(parameter => parameter.Owner.Id == parameterSetId);

        var availableThresholds = dbContext.Session.Query.All<ThresholdDescriptor>();

        // The constant-key join pairs every parameter with every descriptor, and the left join
        // then attaches the base threshold for that pair if one exists. Rows are ordered by
        // parameter id and then by descriptor SortOrder.
        var parameterQuery = availableParameters
            .Join(availableThresholds,
                left => 1,
                right => 1,
                (left, right) => new
                {
                    Parameter = left,
                    ThresholdDescriptor = right
                })
            .LeftJoin(dbContext.Session.Query.All<ParameterThreshold>().Where(value => value.Redefinition == null),
                info => new
                {
                    info.Parameter,
                    info.ThresholdDescriptor
                },
                value => new
                {
                    value.Parameter,
                    value.ThresholdDescriptor
                },
                (info, threshold) => new CopyParameterItemWithThreshold(
                    info.Parameter.Id,
                    info.Parameter.Name,
                    info.Parameter.Type,
                    info.Parameter.TextValue,
                    info.ThresholdDescriptor.Id,
                    info.ThresholdDescriptor.Name,
                    threshold.Value,
                    null,
                    info.ThresholdDescriptor,
                    null))
            .OrderBy(item => item.Id)
            .ThenBy(item => item.ThresholdDescriptor!.SortOrder)
            .ToArray();

        return parameterQuery;
    }

    /// <summary>
    /// Lists the target set's parameters with their existing base thresholds. It carries both
    /// entities so the copy can change them.
    /// </summary>
    private CopyParameterItemWithThreshold[] GetTargetItems(long parameterSetId)
    {
        var availableParameters = dbContext.Session.Query.All<ControlProgramParameter>()
            .Where(parameter => parameter.Owner.Id == parameterSetId);

        var availableThresholds = dbContext.Session.Query.All<ParameterThreshold>()
            .Where(threshold => threshold.Redefinition == null);

        // A parameter with no base threshold still yields one row, with null threshold fields. A
        // parameter with 3 thresholds yields 3 rows.
        var parameterQuery = availableParameters
            .LeftJoin(availableThresholds,
                left => left,
                right => right.Parameter,
                (left, right) => new CopyParameterItemWithThreshold(
                    left.Id,
                    left.Name,
                    left.Type,
                    left.TextValue,
                    right.ThresholdDescriptor.Id,
                    right.ThresholdDescriptor.Name,
                    right.Value,
                    left,
                    null,
                    right))
            .ToArray();

        return parameterQuery;
    }

    /// <summary>
    /// Records the source and target text of a text parameter and, unless dryRun, overwrites the
    /// target text.
    /// </summary>
    private static void CopyTextValue(
        CopyParameterItem sourceItem,
        CopyParameterItem targetItem,
        List<CopyParameterValueResult> results,
        bool dryRun = false)
    {
        // The result is added before any change, so TargetValue shows the target's value before
        // the copy.
        results.Add(new CopyParameterValueResult
        {
            IsTextValue = true,
            SourceParameter = new IdNameModel
            {
                Id = sourceItem.Id,
                Name = sourceItem.Name,
            },
            SourceValue = sourceItem.TextValue,
            TargetParameter = new IdNameModel
            {
                Id = targetItem.Id,
                Name = targetItem.Name
            },
            TargetValue = targetItem.TextValue
        });

        // Nothing is written on a dry run, when there is no target entity, or when the texts
        // already match.
        if (dryRun || targetItem.Parameter == null || targetItem.TextValue == sourceItem.TextValue)
            return;

        targetItem.Parameter.TextValue = sourceItem.TextValue;
    }

    /// <summary>
    /// Handles one threshold descriptor of a numeric parameter. It records the source and current
    /// target value, and unless dryRun it makes the target's base threshold equal to the source's.
    /// </summary>
    private static void CopyThresholdValues(
        CopyParameterItemWithThreshold sourceItemWithThreshold,
        CopyParameterItem targetItem,
        CopyParameterItemWithThreshold? targetItemWithThreshold,
        List<CopyParameterValueResult> results,
        bool dryRun = false)
    {
        // Rows that carry no descriptor produce neither a result nor a change.
        if (sourceItemWithThreshold.ThresholdDescriptorId == null)
            return;

        // TargetValue is read before writing, so it is null when the target has no threshold for
        // this descriptor.
        results.Add(new CopyParameterValueResult
        {
            Threshold = new IdNameModel
            {
                Id = sourceItemWithThreshold.ThresholdDescriptorId.Value,
                Name = sourceItemWithThreshold.ThresholdName!
            },
            SourceParameter = new IdNameModel
            {
                Id = sourceItemWithThreshold.Id,
                Name = sourceItemWithThreshold.Name
            },
            SourceValue = sourceItemWithThreshold.ThresholdValue,
            TargetParameter = new IdNameModel
            {
                Id = targetItem.Id,
                Name = targetItem.Name
            },
            TargetValue = targetItemWithThreshold?.ThresholdValue,
        });

        // A dry run stops after the result is recorded.
        if (dryRun)
            return;

        // A source value that is present is created or copied on the target. A null source value
        // removes the target's threshold instead.
        if (sourceItemWithThreshold.ThresholdValue != null)
        {
            // The target has no row for this descriptor, so a new threshold is built from the
            // target parameter, the source descriptor and the source value.
            if (targetItemWithThreshold == null)
            {
                new ParameterThreshold
                {
                    Parameter = targetItem.Parameter!,
                    ThresholdDescriptor = sourceItemWithThreshold.ThresholdDescriptor!,
                    Value = sourceItemWithThreshold.ThresholdValue
                };
            }
            else if (targetItemWithThreshold.ThresholdValue != sourceItemWithThreshold.ThresholdValue)
            {
                // The value is overwritten only when it differs, so source 5 and target 3 set the
                // target to 5, while 5 and 5 change nothing.
                targetItemWithThreshold.Threshold!.Value = sourceItemWithThreshold.ThresholdValue;
            }
        }
        else
            targetItemWithThreshold?.Threshold?.Remove();
    }

    /// <summary>
    /// Copies values from the source set into the parameters of the target set that have the same
    /// name, and returns one result per compared value. With dryRun the results show what would
    /// change and nothing is written.
    /// </summary>
    public CopyParameterValueResult[] CopyParameterValues(long sourceParameterSetId, long targetParameterSetId, bool dryRun = false)
    {
        // The check for active linked versions is skipped on a dry run, so a preview works even
        // for a set that cannot be changed.
        if (!dryRun)
        {
            EnsureParameterSetCanBeChanged(targetParameterSetId);
        }

        var results = new List<CopyParameterValueResult>();
        var sourceItems = GetSourceItems(sourceParameterSetId);
        var targetItems = GetTargetItems(targetParameterSetId);

        // The grouping key leaves Parameter null, so all descriptor rows of one source parameter
        // fall into one group.
        var groupedSourceItems = sourceItems
            .GroupBy(item => new CopyParameterItem(item.Id, item.Name, item.Type, item.TextValue, null))
            .ToArray();

        // Target parameters are indexed by name, which is how they are matched to source
        // parameters. If two target parameters share a name, ToDictionary throws.
        var targetItemsByName = targetItems
            .GroupBy(item => new CopyParameterItem(item.Id, item.Name, item.Type, item.TextValue, item.Parameter))
            .ToDictionary(group => group.Key.Name,
                group => new
                {
                    group.Key,
                    Items = group.ToArray()
                });

        foreach (var sourceItemGroup in groupedSourceItems)
        {
            // A source parameter with no target parameter of the same name is skipped and adds no
            // result.
            if (!targetItemsByName.TryGetValue(sourceItemGroup.Key.Name, out var matchingItem))
                continue;

            // Only the source parameter's type picks the copy path. Any type other than Numeric or
            // Text is skipped.
            if (sourceItemGroup.Key.Type == ParameterType.Numeric)
            {
                foreach (var sourceItem in sourceItemGroup)
                {
                    // Finds the target row for the same descriptor. It is null when the target has
                    // no threshold for it, which leads to a new threshold being created.
                    var targetItem = matchingItem.Items
                        .FirstOrDefault(targetItem => targetItem.ThresholdDescriptorId == sourceItem.ThresholdDescriptorId);
                    CopyThresholdValues(sourceItem, matchingItem.Key, targetItem, results, dryRun);
                }
            }
            else if (sourceItemGroup.Key.Type == ParameterType.Text)
            {
                // The grouping keys carry the text values and, for the target, the parameter
                // entity to write.
                CopyTextValue(sourceItemGroup.Key, matchingItem.Key, results, dryRun);
            }
        }

        return results.ToArray();
    }

    /// <summary>
    /// Throws InvalidOperationException when the set is linked, directly or through a subprogram,
    /// to a control program version whose status is Active. The message names the first such link
    /// found.
    /// </summary>
    private void EnsureParameterSetCanBeChanged(long id)
    {
        var activeControlProgramsByLinkedParameterSet = GetActiveControlProgramsByLinkedParameterSet(id);
        // An empty array means no active version is linked, and the method returns without doing
        // anything.
        if (activeControlProgramsByLinkedParameterSet.Any())
        {
            var firstRecord = activeControlProgramsByLinkedParameterSet.First();
            throw new InvalidOperationException(localizer.Translate(
                "cannotChangeParameterSet0LinkedToActiveControlProgramVersion1",
                firstRecord.ParameterSetName,
                firstRecord.VersionName));
        }
    }

    /// <summary>
    /// Lists set name and version name pairs for each active version that reaches the set, either
    /// through a direct version link or through a subprogram link.
    /// </summary>
    private static (string ParameterSetName, string VersionName)[] GetActiveControlProgramsByLinkedParameterSet(long id)
    {
        var linkedItemsToVersion = Query.All<VersionOfControlProgramToParametersSetLink>()
            .Where(link => link.VersionOfControlProgram.VersionStatus == Status.Active)
            .Where(link => link.ParametersSet.Id == id)
            .Select(link => new
            {
                ParameterSetName = link.ParametersSet.Name,
                VersionName = link.VersionOfControlProgram.Name
            });

        var linkedItemsToSubprogram = Query.All<SubprogramToParametersSetLink>()
            .Where(link => link.SubprogramLink.VersionOfControlProgram.VersionStatus == Status.Active)
            .Where(link => link.ParametersSet.Id == id)
            .Select(link => new
            {
                ParameterSetName = link.ParametersSet.Name,
                VersionName = link.SubprogramLink.VersionOfControlProgram.Name
            });

        // Union merges identical name pairs before the rows are turned into tuples in memory.
        var items = linkedItemsToVersion
            .Union(linkedItemsToSubprogram)
            .AsEnumerable()
            .Select(item => (item.ParameterSetName, item.VersionName))
            .ToArray();
        
        return items;
    }
}
