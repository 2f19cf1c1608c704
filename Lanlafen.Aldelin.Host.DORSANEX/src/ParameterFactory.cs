/*
 * Builds and updates control program parameter entities from ParameterInputModel. A new entity is
 * created bound to the parameter set named by the input, and each update copies the scalar fields,
 * then syncs thresholds and linked indicators. Thresholds are merged by descriptor id: missing or
 * null input values remove a threshold, and non-null values update or add one. Linked indicators
 * are replaced by the input id list, but only if no two resulting indicators share an owner.
 * Otherwise the update throws a localized error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Repository;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Common;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ParameterFactory(IDatabaseContext databaseContext, IRepository<Indicator> indicatorRepository, ILocalizationService<LocalizationResources> localizer)
    : EntityFactoryBase<ControlProgramParameter, ParameterInputModel>(databaseContext)
{
    /// <summary>
    /// The new parameter is constructed already attached to its set, loaded by id from the session
    /// query.
    /// </summary>
    protected override ControlProgramParameter ConstructEntity(ParameterInputModel dto)
    {
        var set = Session.Query.Single<ControlProgramParametersSet>(dto.ParameterSetId);
        return new ControlProgramParameter(set);
    }

    protected override void InternalUpdate(ControlProgramParameter entity, ParameterInputModel dto, bool isCreation)
    {
        // Name and Description go through LocalizationManager.ExecuteForSupportedLanguages, while
        // the other fields are set once.
        LocalizationManager.ExecuteForSupportedLanguages(() =>
        {
            entity.Name = dto.Name;
            entity.Description = dto.Description;
        });

        entity.Type = dto.Type;
        entity.CalculatedExpression = dto.CalculatedExpression;
        entity.TextValue = dto.TextValue;
        // Name is assigned before this point, so an error thrown by UpdateLinkedIndicators reports
        // the new name.
        UpdateThresholds(entity, dto.Thresholds);
        UpdateLinkedIndicators(entity, dto.LinkedIndicators);
    }

    private void UpdateThresholds(ControlProgramParameter parameter, ParameterThresholdBaseModel[] values)
    {
        // Only thresholds without a Redefinition take part; redefined ones are never added,
        // changed or removed here.
        var originalValues = parameter.Thresholds.Where(value => value.Redefinition == null).ToArray();
        // Removed when the first input for the descriptor is missing or has a null Value. Example:
        // originals {1, 2}, input {1: null, 2: 5, 3: 7} removes 1, updates 2 to 5 and adds 3.
        var removeItems =
            originalValues.Where(item => values.FirstOrDefault(model => model.ThresholdDescriptorId == item.ThresholdDescriptor.Id) is not { Value: not null }).ToArray();
        var addItems = values.Where(model => model.Value != null && originalValues.All(item => item.ThresholdDescriptor.Id != model.ThresholdDescriptorId)).ToArray();
        var updateItems = originalValues.Where(item => values.Where(model => model.Value != null).Any(model => model.ThresholdDescriptorId == item.ThresholdDescriptor.Id))
            .ToArray();
        // First below throws if an input descriptor id is not among these.
        var thresholdDescriptors = Session.Query.All<ThresholdDescriptor>().ToArray();

        foreach (var addItem in addItems)
        {
            // The new threshold is linked to the parameter and descriptor through its initializer;
            // nothing else references it here.
            var newModel = new ParameterThreshold
            {
                Parameter = parameter,
                ThresholdDescriptor = thresholdDescriptors.First(level => level.Id == addItem.ThresholdDescriptorId),
                Value = addItem.Value
            };
        }
        foreach (var updateItem in updateItems)
        {
            var model = values.First(model => model.ThresholdDescriptorId == updateItem.ThresholdDescriptor.Id);
            updateItem.Value = model.Value;
        }

        // Removal runs last, after the adds and updates have been computed from the same original
        // snapshot.
        Session.Remove(removeItems);
    }

    private void UpdateLinkedIndicators(ControlProgramParameter entity, long[] linkedIndicators)
    {
        // A copied list, so the later removals do not change the collection being compared
        // against.
        var originalIndicators = entity.LinkedIndicators.ToList();
        var removeIndicators = originalIndicators.Where(indicator => !linkedIndicators.Contains(indicator.Id)).ToArray();
        var addIndicatorIds = linkedIndicators.Where(indicatorId => !originalIndicators.Any(indicator => indicator.Id == indicatorId)).ToArray();
        var addIndicators = indicatorRepository.Get(addIndicatorIds);

        // Fails on a repeated input id, or when the kept plus added indicators include two with
        // the same Owner id, e.g. a kept indicator and a new one both owned by work center 10.
        var hasDuplicates = linkedIndicators.ContainsDuplicates()
            || originalIndicators.Except(removeIndicators)
                                 .Union(addIndicators)
                                 .Select(indicator => indicator.Owner.Id)
                                 .ContainsDuplicates();
        // The check runs before any change, so on failure the linked indicators stay as they were.
        if (hasDuplicates) throw new InvalidOperationException(localizer.Translate("cannotLinkSeveralIndicatorsOfOneWorkCenterToParameter0", entity.Name));

        removeIndicators.ForEach(indicator => entity.LinkedIndicators.Remove(indicator));
        entity.LinkedIndicators.AddRange(addIndicators);
    }
}
