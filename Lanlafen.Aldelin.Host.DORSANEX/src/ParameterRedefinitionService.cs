/*
 * Reads and saves per-context overrides, called redefinitions, of control program parameters. Each
 * redefinition carries a text value and threshold values, and may be tied to one work center. A
 * context is the pair of a control program version link id and a subprogram link id, and a
 * redefinition belongs to a context only when both ids match. Get returns one parameter with its
 * redefinitions for a context. Redefine checks that neither linked version is active, then
 * reconciles the submitted redefinitions and their thresholds against the stored ones, creating,
 * updating and deleting records. GetGrid returns a flat, paged grid of all parameters in a set,
 * with base thresholds overlaid by that context's context-wide redefinitions.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal class ParameterRedefinitionService : IParameterRedefinitionService
{
    private readonly IDatabaseContext dbContext;
    private readonly ParameterViewMapper parameterViewMapper;
    private readonly ParameterRedefinitionViewMapper parameterRedefinitionViewMapper;
    private readonly ILocalizationService<LocalizationResources> localizer;

    public ParameterRedefinitionService(IDatabaseContext dbContext, ParameterViewMapper parameterViewMapper,
        ParameterRedefinitionViewMapper parameterRedefinitionViewMapper, ILocalizationService<LocalizationResources> localizer)
    {
        this.dbContext = dbContext;
        this.parameterViewMapper = parameterViewMapper;
        this.parameterRedefinitionViewMapper = parameterRedefinitionViewMapper;
        this.localizer = localizer;
    }

    /// <summary>
    /// Takes every redefinition whose two link ids equal the context's, whether or not it is tied
    /// to a work center, and maps each one. The parameter's own fields, including its base
    /// thresholds, come from the parameter mapper unchanged.
    /// </summary>
    public ParameterWithRedefinitionsViewModel Get(long id, ParameterSetContext context)
    {
        var parameter = dbContext.Session.Query.Single<ControlProgramParameter>(id);
        var parameterView = parameterViewMapper.Map(parameter);
        //получаем структуру redefinition-ов для выбранного контекста
        var redefinitions = parameter.Redefinitions
            .Where(redefinition => redefinition.ControlProgramVersionLink.Id == context.ControlProgramVersionLinkId
                && redefinition.SubprogramLink.Id == context.SubprogramLinkId)
            .Select(parameterRedefinitionViewMapper.Map)
            .ToArray()
            ;
        //разворачиваем redefinition-ы на пороги
        return new ParameterWithRedefinitionsViewModel
        {
            Id = parameterView.Id,
            ParameterSetId = parameterView.ParameterSetId,
            Name = parameterView.Name,
            Description = parameterView.Description,
            Type = parameterView.Type,
            CalculatedExpression = parameterView.CalculatedExpression,
            TextValue = parameterView.TextValue,
            Thresholds = parameterView.Thresholds,
            LinkedIndicators = parameterView.LinkedIndicators,
            Redefinitions = redefinitions
        };
    }
    /// <summary>
    /// Works in this order: load the parameter and the context links, refuse an active version,
    /// load the stored redefinitions for the exact context, then match input to stored items by
    /// work center. Stored items that no input item claims are deleted at the end. Nothing is
    /// changed before the status check passes.
    /// </summary>
    public ParameterWithRedefinitionsViewModel Redefine(ParameterWithRedefinitionsInputModel model)
    {
        var parameter = dbContext.Session.Query.Single<ControlProgramParameter>(model.ParameterId);
        var controlProgramLinkId = model.Context.ControlProgramVersionLinkId;
        // A null link id skips the query and leaves the link null. Otherwise the link, its version
        // id and its version status are read in one projection, and the status feeds the check
        // below.
        var controlProgramLink = controlProgramLinkId == null
            ? null
            : dbContext.Session.Query.All<VersionOfControlProgramToParametersSetLink>()
                .Where(link => link.Id == controlProgramLinkId)
                .Select(link => new
                {
                    Link = link,
                    ControlProgramVersionId = link.VersionOfControlProgram.Id,
                    VersionStatus = link.VersionOfControlProgram.VersionStatus
                })
                .FirstOrDefault();
        var subprogramLinkId = model.Context.SubprogramLinkId;
        var subprogramLink = subprogramLinkId == null
            ? null
            : dbContext.Session.Query.All<SubprogramToParametersSetLink>()
                .Where(link => link.Id == subprogramLinkId)
                .Select(link => new
                {
                    Link = link,
                    ControlProgramVersionId = link.SubprogramLink.VersionOfControlProgram.Id,
                    SubprogramId = link.SubprogramLink.Subprogram.Id,
                    VersionStatus = link.SubprogramLink.VersionOfControlProgram.VersionStatus
                })
                .FirstOrDefault();
        // Runs before any entity is created or changed, so a refused call leaves the stored data
        // untouched.
        EnsureCanRedefine(controlProgramLink?.VersionStatus, subprogramLink?.VersionStatus);
        // Kept as a mutable list because matched items are taken out of it during the loop.
        // Whatever remains afterwards is the set to delete.
        var existingRedefinitions = dbContext.Session.Query.All<ControlProgramParameterRedefinition>()
            .Where(redefinition => redefinition.Parameter.Id == model.ParameterId
                && redefinition.ControlProgramVersionLink.Id == controlProgramLinkId
                && redefinition.SubprogramLink.Id == subprogramLinkId)
            .ToList();
        // Collects only the work center ids that have no stored redefinition yet, with duplicates
        // removed, so equipment is loaded once for new records. A null id, meaning a redefinition
        // not tied to a work center, counts as new only when no stored item has a null work
        // center.
        var newWorkCenterIds = model.Redefinitions
            .Select(redefinition => redefinition.Context.WorkCenterId)
            .Distinct()
            .Where(workCenterId => !existingRedefinitions.Any(redefinition =>
                redefinition.WorkCenter?.Id == workCenterId))
            .ToArray()
            ;
        // A null id matches no equipment row, so a new redefinition for it gets a null work
        // center.
        var newRedefinitionWorkCenters = dbContext.Session.Query.All<Equipment>()
            .Where(workCenter => newWorkCenterIds.Contains(workCenter.Id))
            .ToArray()
            ;
        var updatedRedefinitions = new List<ControlProgramParameterRedefinition>(model.Redefinitions.Length);
        var thresholdDescriptors = dbContext.Session.Query.All<ThresholdDescriptor>().ToArray();
        // A numeric parameter with an empty threshold list is skipped. Its stored redefinition for
        // that work center then stays in the list and is deleted, so sending no thresholds clears
        // the override.
        foreach (var inputModelRedefinition in model.Redefinitions)
            if (parameter.Type != ParameterType.Numeric || inputModelRedefinition.Thresholds.Length > 0)
            {
                var workCenterId = inputModelRedefinition.Context.WorkCenterId;
                //ищем существующий redefinition, чтобы обновить его значения, если они изменились
                var redefinition = existingRedefinitions.FirstOrDefault(item => item.WorkCenter?.Id == workCenterId);
                // Only looked up among equipment for new redefinitions. Stored redefinitions
                // already hold their work center.
                var workCenter = newRedefinitionWorkCenters.FirstOrDefault(newWorkCenter => newWorkCenter.Id == workCenterId);
                if (redefinition == null)
                {
                    // If both links are present, the control program version link wins. If neither
                    // is present, no redefinition is built and that input item is silently
                    // dropped.
                    if (controlProgramLink != null)
                        redefinition = new(parameter, controlProgramLink.Link, workCenter);
                    else if (subprogramLink != null)
                        redefinition = new(parameter, subprogramLink.Link, workCenter);
                    if (redefinition != null)
                    {
                        redefinition.TextValue = inputModelRedefinition.TextValue;
                        //добавляем пороги
                        foreach (var item in inputModelRedefinition.Thresholds)
                            _ = new ParameterThreshold()
                            {
                                Parameter = parameter,
                                Redefinition = redefinition,
                                ThresholdDescriptor = thresholdDescriptors.First(threshold => threshold.Id == item.ThresholdDescriptorId),
                                Value = item.Value
                            };
                        updatedRedefinitions.Add(redefinition);
                    }
                }
                else
                {
                    //обновляем данные
                    redefinition.TextValue = inputModelRedefinition.TextValue;
                    UpdateThresholds(redefinition, inputModelRedefinition.Thresholds, thresholdDescriptors);
                    // Taking the item out of the list marks it as kept, so the removal after the
                    // loop does not delete it.
                    existingRedefinitions.Remove(redefinition);
                    updatedRedefinitions.Add(redefinition);
                }
            }

        // Deletes stored redefinitions of this context that were not matched or that were skipped
        // as empty numeric input.
        Session.Current.Remove(existingRedefinitions);

        // Mapped after all changes, so the parameter view reflects the saved state.
        var parameterView = parameterViewMapper.Map(parameter);
        // Thresholds are set as in Get, and the response carries only the redefinitions that
        // were saved.
        return new()
        {
            Id = parameterView.Id,
            ParameterSetId = parameterView.ParameterSetId,
            Name = parameterView.Name,
            Description = parameterView.Description,
            Type = parameterView.Type,
            CalculatedExpression = parameterView.CalculatedExpression,
            TextValue = parameterView.TextValue,
            Thresholds = parameterView.Thresholds,
            LinkedIndicators = parameterView.LinkedIndicators,
            //разворачиваем redefinition-ы в обратную структуру
            Redefinitions = updatedRedefinitions
                .Select(parameterRedefinitionViewMapper.Map)
                .ToArray()
        };
    }

    /// <summary>
    /// Reconciles by descriptor id. Stored thresholds absent from the input are deleted, input
    /// thresholds with no stored match are created, and matched ones take the input value. Example:
    /// stored {A:1, B:2} and input {B:5, C:7} gives B set to 5, C created with 7, and A deleted.
    /// </summary>
    private static void UpdateThresholds(ControlProgramParameterRedefinition redefinition,
        ParameterThresholdBaseModel[] values, ThresholdDescriptor[] thresholdDescriptors)
    {
        // The snapshot is taken before new thresholds are created, so added items are never
        // treated as stored ones in the later checks.
        var originalValues = redefinition.Thresholds.ToArray();
        // Left lazy but evaluated against the snapshot when Remove runs, so the newly added
        // thresholds are not swept into the deletion.
        var toPreviousWorkCenterValues = originalValues
            .Where(item => values.FirstOrDefault(model => model.ThresholdDescriptorId == item.ThresholdDescriptor.Id) == null);
        var addValues = values
            .Where(model => !originalValues.Any(item => item.ThresholdDescriptor.Id == model.ThresholdDescriptorId))
            .ToArray()
            ;
        var updateValues = originalValues
            .Where(item => values.Any(model => model.ThresholdDescriptorId == item.ThresholdDescriptor.Id))
            .ToArray()
            ;

        foreach (var addItem in addValues)
            _ = new ParameterThreshold
            {
                Parameter = redefinition.Parameter,
                Redefinition = redefinition,
                ThresholdDescriptor = thresholdDescriptors.First(level => level.Id == addItem.ThresholdDescriptorId),
                Value = addItem.Value
            };

        foreach (var updateItem in updateValues)
        {
            // If the input repeats a descriptor id, the first occurrence supplies the value.
            var valueModel = values.First(model => model.ThresholdDescriptorId == updateItem.ThresholdDescriptor.Id);
            updateItem.Value = valueModel.Value;
        }

        Session.Current.Remove(toPreviousWorkCenterValues);
    }

    /// <summary>
    /// A null status means that link was not given and passes. Only Active blocks, and the message
    /// is looked up by its localization key.
    /// </summary>
    private void EnsureCanRedefine(Status? versionStatusByControlProgramLink, Status? versionStatusBySubprogramLink)
    {
        if (versionStatusByControlProgramLink == Status.Active || versionStatusBySubprogramLink == Status.Active)
            throw new InvalidOperationException(localizer.Translate("cannotRedefineParameterLinkedToActiveControlProgramVersion"));
    }

    /// <summary>
    /// Получить развернутые переопределения параметров в плоском виде
    /// </summary>
    public GridRequestResult<ParameterWithRedefinitionsGridModel> GetGrid(long parameterSetId, ParameterRedefinitionGridRequestOptions options)
    {
        // The same context filter as Get, both link ids, is applied to the redefinitions below.
        var context = options.Context;
        //получаем пороги для каждого параметра и группируем по параметру,
        //затем нужно получить пороги переопределений, т.е. получены будут записи о порогах, у которых Redefinition = null
        var allThresholdsBase = dbContext.Session.Query.All<ControlProgramParameter>()
            .Where(parameter => parameter.Owner.Id == parameterSetId)
            .Join(dbContext.Session.Query.All<ThresholdDescriptor>(), left => 1, right => 1, (parameter, thresholdDescriptor) => new
            {
                Parameter = parameter,
                ThresholdDescriptor = thresholdDescriptor,
            })
            .LeftJoin(
                dbContext.Session.Query.All<ParameterThreshold>()
                    .Where(threshold => threshold.Redefinition == null),
                left => new { left.Parameter, left.ThresholdDescriptor },
                right => new { right.Parameter, right.ThresholdDescriptor },
                (left, threshold) => new
                {
                    Id = left.Parameter.Id,
                    Name = left.Parameter.Name,
                    Description = left.Parameter.Description,
                    Type = left.Parameter.Type,
                    TextValue = left.Parameter.TextValue,
                    ThresholdDescriptorId = left.ThresholdDescriptor.Id,
                    ThresholdDescriptorSortOrder = left.ThresholdDescriptor.SortOrder,
                    ThresholdValue = threshold.Value,
                })
            .ToArray()
            ;

        //находим переопределения с порогами и группируем по id параметра
        var redefinitionsByParameterId = dbContext.Session.Query.All<ControlProgramParameterRedefinition>()
            .Where(redefinition => redefinition.Parameter.Owner.Id == parameterSetId)
            .Where(redefinition => redefinition.ControlProgramVersionLink.Id == context.ControlProgramVersionLinkId
                && redefinition.SubprogramLink.Id == context.SubprogramLinkId)
            .LeftJoin(
                dbContext.Session.Query.All<ParameterThreshold>()
                    .Where(threshold => threshold.Redefinition != null),
                left => left,
                right => right.Redefinition,
                (left, right) => new
                {
                    Id = left.Parameter.Id,
                    TextValue = left.TextValue,
                    ThresholdDescriptorId = (long?)right.ThresholdDescriptor.Id,
                    ThresholdValue = right.Value,
                    RedefinedOnWorkCenter = left.WorkCenter != null,
                })
            .AsEnumerable()
            .GroupBy(item => item.Id)
            .ToDictionary(group => group.Key, group => group.ToArray())
            ;

        // Regroups the descriptor rows into one entry per parameter, using the parameter fields as
        // the key.
        return allThresholdsBase
            .GroupBy(item =>
                new
                {
                    item.Id,
                    item.Name,
                    item.Description,
                    item.Type,
                    item.TextValue,
                })
            .Select(group =>
            {
                // A parameter with no redefinitions in this context gets an empty array, so the
                // lookups below fall back to base values.
                if (!redefinitionsByParameterId.TryGetValue(group.Key.Id, out var redefinitions))
                    redefinitions = [];
                // The text override is read only from a row with no threshold and no work center,
                // which is a context-wide redefinition without thresholds. The text of a
                // redefinition that has thresholds is not picked up here.
                var redefinition = redefinitions
                    .FirstOrDefault(redefinition => !redefinition.ThresholdDescriptorId.HasValue && !redefinition.RedefinedOnWorkCenter);

                return new ParameterWithRedefinitionsGridModel
                {
                    Id = group.Key.Id,
                    Name = group.Key.Name,
                    Description = group.Key.Description,
                    Type = group.Key.Type,
                    TextValue = redefinition is not null
                        ? redefinition.TextValue
                        : group.Key.TextValue,
                    RedefinedTextValue = redefinition is not null,
                    Thresholds = group
                        .OrderBy(item => item.ThresholdDescriptorSortOrder)
                        .Select(item =>
                        {
                            // Only context-wide redefinitions, not work-center ones, override a
                            // base threshold value. Redefined records whether the override was
                            // used.
                            var thresholdValue = redefinitions
                                .FirstOrDefault(redefinition => redefinition.ThresholdDescriptorId == item.ThresholdDescriptorId
                                    && !redefinition.RedefinedOnWorkCenter);
                            return new ParameterThresholdRedefinedGridModel
                            {
                                ThresholdDescriptorId = item.ThresholdDescriptorId,
                                Value = thresholdValue != null
                                    ? thresholdValue.ThresholdValue
                                    : item.ThresholdValue,
                                Redefined = thresholdValue != null
                            };
                        })
                        .ToArray(),
                    RedefinedOnWorkCenter = redefinitions.Any(redefinition => redefinition.RedefinedOnWorkCenter),
                };
            })
            .AsQueryable()
            .ToGridRequestResult(options, GridRequestProcessor.CamelCaseRenamer);
    }
}
