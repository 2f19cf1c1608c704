using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The link, redefinition and indicator copying members of the parameter set service that its
/// interface and controller call.
/// </summary>
public partial class ControlProgramParametersSetService
{
    public void LinkToWorkCenters(long parameterSetId, long[] workCenterIds)
    {
        var parameterSet = parameterSetRepository.Get(parameterSetId);
        var linkedIds = parameterSet.LinkedStructures
            .Where(link => link.WorkCenter != null)
            .Select(link => link.WorkCenter.Id)
            .ToHashSet();

        // A work center that is already linked directly is not linked twice.
        foreach (var workCenterId in workCenterIds.Distinct().Where(id => !linkedIds.Contains(id)))
        {
            new ParameterSetToStructureLink(parameterSet, Query.Single<Equipment>(workCenterId));
        }
    }

    public void LinkToWorkCenterGroups(long parameterSetId, long[] groupIds)
    {
        var parameterSet = parameterSetRepository.Get(parameterSetId);
        var linkedIds = parameterSet.LinkedStructures
            .Where(link => link.Group != null)
            .Select(link => link.Group.Id)
            .ToHashSet();

        foreach (var groupId in groupIds.Distinct().Where(id => !linkedIds.Contains(id)))
        {
            new ParameterSetToStructureLink(parameterSet, Query.Single<ReferenceBookOfGroupOfWorkingCenters>(groupId));
        }
    }

    /// <summary>
    /// The ids are those of the linked structures as GetLinkedStructures returns them: work center
    /// ids and group ids.
    /// </summary>
    public void RemoveLinksToStructures(long parameterSetId, long[] structureIds)
    {
        var links = Query.All<ParameterSetToStructureLink>()
            .Where(link => link.ParameterSet.Id == parameterSetId)
            .AsEnumerable()
            .Where(link => link.WorkCenter != null ? structureIds.Contains(link.WorkCenter.Id) : structureIds.Contains(link.Group.Id))
            .ToArray();

        dbContext.Session.Remove(links);
    }

    /// <summary>
    /// Items come from GetLinkableItemQuery: a version is linked through a version link, a
    /// subprogram through the link of its subprogram to that version.
    /// </summary>
    public void LinkToLinkableItems(long parameterSetId, ParameterSetLinkableItemModel[] linkableItems)
    {
        var parameterSet = parameterSetRepository.Get(parameterSetId);

        foreach (var item in linkableItems)
        {
            if (item.Type == ControlProgramSelectorType.ControlProgramVersion)
            {
                var version = Query.Single<VersionOfControlProgram>(item.ControlProgramVersionId);
                if (!version.LinkedParameterSets.Any(link => link.ParametersSet.Id == parameterSetId))
                {
                    new VersionOfControlProgramToParametersSetLink(version, parameterSet);
                }
            }
            else if (item.Type == ControlProgramSelectorType.Subprogram)
            {
                var subprogramLink = Query.All<SubprogramToControlProgramVersionLink>()
                    .Single(link => link.VersionOfControlProgram.Id == item.ControlProgramVersionId
                        && link.Subprogram.Id == item.SubprogramId);
                if (!subprogramLink.ParametersSetLinks.Any(link => link.ParametersSet.Id == parameterSetId))
                {
                    new SubprogramToParametersSetLink(subprogramLink, parameterSet);
                }
            }
            else
            {
                throw new NotSupportedException($"{nameof(ControlProgramSelectorType)} = {item.Type} is not supported.");
            }
        }
    }

    /// <summary>
    /// The ids are those of the rows GetControlProgramQuery returns: version ids for version rows,
    /// subprogram link ids for subprogram rows.
    /// </summary>
    public void RemoveLinkToParameterSet(long parameterSetId, long[] entityIds)
    {
        var versionLinks = Query.All<VersionOfControlProgramToParametersSetLink>()
            .Where(link => link.ParametersSet.Id == parameterSetId && entityIds.Contains(link.VersionOfControlProgram.Id))
            .ToArray();
        var subprogramLinks = Query.All<SubprogramToParametersSetLink>()
            .Where(link => link.ParametersSet.Id == parameterSetId && entityIds.Contains(link.SubprogramLink.Id))
            .ToArray();

        dbContext.Session.Remove(versionLinks);
        dbContext.Session.Remove(subprogramLinks);
    }

    /// <summary>
    /// One row per parameter of the set with its base values; each redefinition that passes the
    /// filter is keyed like the columns of GetRedefinitionColumnsMetadata. A threshold the
    /// redefinition leaves unset shows the base value, not marked as redefined.
    /// </summary>
    public IQueryable<ParameterRedefinitionModel> GetParameterRedefinitionQuery(long parameterSetId, ParameterRedefinitionFilterOptions filterOptions)
    {
        var descriptors = Query.All<ThresholdDescriptor>().OrderBy(descriptor => descriptor.SortOrder).ToArray();
        var parameters = Query.All<ControlProgramParameter>()
            .Where(parameter => parameter.Owner.Id == parameterSetId)
            .ToArray();

        var models = parameters.Select(parameter =>
        {
            var baseValues = parameter.Thresholds
                .Where(threshold => threshold.Redefinition == null)
                .ToDictionary(threshold => threshold.ThresholdDescriptor.Id, threshold => threshold.Value);

            return new ParameterRedefinitionModel
            {
                Id = parameter.Id,
                Name = parameter.Name,
                Description = parameter.Description,
                Type = parameter.Type,
                TextValue = parameter.TextValue,
                Thresholds = descriptors
                    .Select(descriptor => new ParameterThresholdBaseModel
                    {
                        ThresholdDescriptorId = descriptor.Id,
                        Value = baseValues.TryGetValue(descriptor.Id, out var value) ? value : null
                    })
                    .ToArray(),
                Redefinitions = parameter.Redefinitions
                    .AsEnumerable()
                    .Where(redefinition => PassesFilter(redefinition, filterOptions))
                    .Select(redefinition =>
                    {
                        var redefinedValues = redefinition.Thresholds
                            .ToDictionary(threshold => threshold.ThresholdDescriptor.Id, threshold => threshold.Value);
                        return new ParameterRedefinitionValueModel
                        {
                            Key = GetRedefinitionColumnKey(GetRedefinedVersion(redefinition).Id,
                                redefinition.SubprogramLink?.SubprogramLink.Subprogram.Id ?? 0,
                                redefinition.WorkCenter?.Id ?? 0),
                            TextValue = redefinition.TextValue ?? parameter.TextValue,
                            RedefinedTextValue = redefinition.TextValue != null,
                            Thresholds = descriptors
                                .Select(descriptor => new ParameterThresholdRedefinedGridModel
                                {
                                    ThresholdDescriptorId = descriptor.Id,
                                    Redefined = redefinedValues.ContainsKey(descriptor.Id),
                                    Value = redefinedValues.TryGetValue(descriptor.Id, out var value)
                                        ? value
                                        : baseValues.TryGetValue(descriptor.Id, out var baseValue) ? baseValue : null
                                })
                                .ToArray()
                        };
                    })
                    .ToArray()
            };
        });

        return models.ToArray().AsQueryable();
    }

    private static VersionOfControlProgram GetRedefinedVersion(ControlProgramParameterRedefinition redefinition)
    {
        return redefinition.ControlProgramVersionLink != null
            ? redefinition.ControlProgramVersionLink.VersionOfControlProgram
            : redefinition.SubprogramLink.SubprogramLink.VersionOfControlProgram;
    }

    /// <summary>
    /// An empty or missing id list does not filter on its dimension.
    /// </summary>
    private static bool PassesFilter(ControlProgramParameterRedefinition redefinition, ParameterRedefinitionFilterOptions filterOptions)
    {
        if (filterOptions == null)
            return true;

        var version = GetRedefinedVersion(redefinition);
        var subprogramId = redefinition.SubprogramLink?.SubprogramLink.Subprogram.Id;
        var workCenterId = redefinition.WorkCenter?.Id;

        return Matches(filterOptions.ControlProgramIds, version.ControlProgram.Id)
            && Matches(filterOptions.ControlProgramVersionIds, version.Id)
            && Matches(filterOptions.SubprogramIds, subprogramId)
            && Matches(filterOptions.WorkCenterIds, workCenterId);

        static bool Matches(long[] ids, long? id) =>
            ids == null || ids.Length == 0 || (id.HasValue && ids.Contains(id.Value));
    }

    /// <summary>
    /// For every parameter of the set, the indicator linked on the source work center is matched by
    /// name on each destination work center and linked in place of the parameter's indicator
    /// there. Where a destination work center has several indicators of that name nothing is
    /// changed and the request fails; where it has none, the parameter keeps no indicator there.
    /// </summary>
    public void CopyIndicatorConfiguration(long parameterSetId, ParameterSetIndicatorCopyingModel indicatorCopyingModel)
    {
        var destinationIds = indicatorCopyingModel.DestinationWorkCenterIds
            .Where(id => id != indicatorCopyingModel.SourceWorkCenterId)
            .Distinct()
            .ToArray();
        var parameters = Query.All<ControlProgramParameter>()
            .Where(parameter => parameter.Owner.Id == parameterSetId)
            .ToArray();
        var destinationIndicators = Query.All<Indicator>()
            .AsEnumerable()
            .Where(indicator => indicator.Owner != null && destinationIds.Contains(indicator.Owner.Id))
            .ToArray();

        var changes = new List<(ControlProgramParameter Parameter, long WorkCenterId, Indicator Indicator)>();
        var ambiguous = new List<(string IndicatorName, long WorkCenterId)>();
        foreach (var parameter in parameters)
        {
            var sourceIndicator = parameter.LinkedIndicators
                .FirstOrDefault(indicator => indicator.Owner.Id == indicatorCopyingModel.SourceWorkCenterId);

            foreach (var workCenterId in destinationIds)
            {
                var candidates = sourceIndicator == null
                    ? []
                    : destinationIndicators
                        .Where(indicator => indicator.Owner.Id == workCenterId && indicator.Name == sourceIndicator.Name)
                        .ToArray();
                if (candidates.Length > 1)
                {
                    ambiguous.Add((sourceIndicator!.Name, workCenterId));
                    continue;
                }

                changes.Add((parameter, workCenterId, candidates.FirstOrDefault()));
            }
        }

        // Checked before any change, so a rejected request leaves the links untouched.
        if (ambiguous.Count > 0)
        {
            var first = ambiguous.First();
            var workCenterNames = ambiguous
                .Where(item => item.IndicatorName == first.IndicatorName)
                .Select(item => Query.Single<Equipment>(item.WorkCenterId).Name)
                .Distinct();
            throw new InvalidOperationException(localizer.Translate(
                "cannotCopyIndicatorConfigurationFoundSeveralIndicatorsNamed0ForWorkCenters1",
                first.IndicatorName,
                string.Join(", ", workCenterNames)));
        }

        foreach (var (parameter, workCenterId, indicator) in changes)
        {
            foreach (var linked in parameter.LinkedIndicators.Where(linked => linked.Owner.Id == workCenterId).ToArray())
            {
                parameter.LinkedIndicators.Remove(linked);
            }
            if (indicator != null)
            {
                parameter.LinkedIndicators.Add(indicator);
            }
        }
    }
}
