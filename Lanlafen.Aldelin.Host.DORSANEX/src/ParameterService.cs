/*
 * Manages control program parameters. Plain reads and writes go through the repository, which maps
 * entities to view models, while cloning, bulk deletion and the threshold grid query the ORM
 * session directly. Update, Delete and BulkDelete first run a guard that throws
 * InvalidOperationException when an affected parameter is linked to an active control program
 * version, so nothing is changed once the guard fails. Clone copies a parameter's fields, linked
 * indicators and base thresholds into a new entity under a copy name. GetGrid builds one row per
 * parameter of a set, with a value slot for every threshold descriptor.
 */
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// One grid cell: a threshold descriptor and the parameter's base threshold value for it, which is
/// null when the parameter has none.
/// </summary>
public class ParameterThresholdGridModel
{
    public required long ThresholdDescriptorId { get; set; }

    public decimal? Value { get; set; }
}

public class LinkedIndicator
{
    public required IdNameModel WorkCenter { get; set; }

    public IdNameModel Indicator { get; set; }
}

internal partial class ParameterService : IParameterService
{
    private readonly IDatabaseContext dbContext;
    private readonly RepositoryBase<ControlProgramParameter, ParameterViewModel, ParameterInputModel> repository;
    private readonly ILocalizationService<LocalizationResources> localizer;

    public ParameterService(
        IDatabaseContext dbContext,
        RepositoryBase<ControlProgramParameter, ParameterViewModel, ParameterInputModel> repository,
        ILocalizationService<LocalizationResources> localizer)
    {
        this.dbContext = dbContext;
        this.repository = repository;
        this.localizer = localizer;
    }

    public ParameterViewModel Get(long id)
    {
        return this.repository.Get(id);
    }

    public ParameterViewModel[] GetList()
    {
        // AsEnumerable followed by ToArray runs the repository query and materializes every
        // parameter.
        return this.repository.Get().AsEnumerable().ToArray();
    }

    public ParameterViewModel Create(ParameterInputModel model)
    {
        return this.repository.Add(model);
    }

    public ParameterViewModel Update(ParameterInputModel model)
    {
        // The guard runs before the repository update, so a parameter linked to an active version
        // is never modified.
        this.EnsureParameterCanBeChanged(model.Id);

        return this.repository.Update(model);
    }

    public ParameterViewModel Clone(long id)
    {
        var parameter = this.dbContext.Session.Query.Single<ControlProgramParameter>(id);
        var name = parameter.Name;
        // A case-insensitive prefix match collects the existing names a copy name could clash
        // with; for example, cloning "Pressure" also gathers "pressure 2".
        var names = this.dbContext.Session.Query.All<ControlProgramParameter>()
            .Where(x => x.Name.ToLower().StartsWith(name.ToLower()))
            .Select(x => x.Name);
        var newName = EntityHelper.GetCopyName(name, names, this.localizer);
        // The copy keeps the same owning set as the source.
        var newParameter = new ControlProgramParameter(parameter.Owner);

        LocalizationManager.ExecuteForSupportedLanguages(() => {
            newParameter.Name = newName;
            newParameter.Description = parameter.Description;
        });

        newParameter.Type = parameter.Type;
        newParameter.TextValue = parameter.TextValue;
        newParameter.CalculatedExpression = parameter.CalculatedExpression;
        newParameter.LinkedIndicators.AddRange(parameter.LinkedIndicators);
        // Only base thresholds, those without a Redefinition, are copied; redefined values stay
        // with the source.
        foreach (var threshold in parameter.Thresholds.Where(value => value.Redefinition == null))
        {
            // The threshold is not kept in a variable and is tied to the copy only through its
            // Parameter reference.
            _ = new ParameterThreshold {
                Parameter = newParameter,
                ThresholdDescriptor = threshold.ThresholdDescriptor,
                Value = threshold.Value
            };
        }

        // The new entity is reread through the repository by its Id to return the mapped view
        // model.
        return this.repository.Get(newParameter.Id);
    }

    public void Delete(long id)
    {
        this.EnsureParameterCanBeDeleted(id);
        this.repository.Delete(id);
    }

    public void BulkDelete(long[] ids)
    {
        // All ids are checked together, so if any one of them is linked, none are removed.
        this.EnsureParameterCanBeDeleted(ids);

        var parameters = this.dbContext.Session.Query.All<ControlProgramParameter>().Where(parameter => ids.Contains(parameter.Id));

        Session.Current.Remove(parameters);
    }

    public GridRequestResult<ParameterGridModel> GetGrid(long parameterSetId, GridRequestOptions options)
    {
        // The constant 1 = 1 keys make this a cross join that pairs every parameter of the set
        // with every threshold descriptor. For example, 2 parameters and 3 descriptors give 6
        // rows, and with no descriptors there are no rows at all.
        var query = this.dbContext.Session.Query.All<ControlProgramParameter>()
            .Where(parameter => parameter.Owner.Id == parameterSetId)
            .Join(this.dbContext.Session.Query.All<ThresholdDescriptor>(),
                left => 1,
                right => 1,
                (left, right) => new
                {
                    Parameter = left,
                    ThresholdDescriptor = right,
                })
            .LeftJoin(
                this.dbContext.Session.Query.All<ParameterThreshold>()
                    .Where(value => value.Redefinition == null),
                left => new
                {
                    ParameterId = left.Parameter.Id,
                    ThresholdDescriptorId = left.ThresholdDescriptor.Id,
                },
                right => new
                {
                    ParameterId = right.Parameter.Id,
                    ThresholdDescriptorId = right.ThresholdDescriptor.Id,
                },
                (left, right) => new
                {
                    ParameterId = left.Parameter.Id,
                    ParameterName = left.Parameter.Name,
                    ParameterDescription = left.Parameter.Description,
                    ParameterType = left.Parameter.Type,
                    ParameterTextValue = left.Parameter.TextValue,
                    ThresholdDescriptorId = left.ThresholdDescriptor.Id,
                    ThresholdDescriptorName = left.ThresholdDescriptor.Name,
                    ThresholdDescriptorSortOrder = left.ThresholdDescriptor.SortOrder,
                    Value = right.Value,
                });

        // Grouping, ordering by descriptor SortOrder and grid paging all happen in memory after
        // AsEnumerable. The left join to base thresholds keeps pairs that have no stored value, so
        // each parameter gets one Thresholds entry per descriptor, null where unset.
        return query.AsEnumerable().GroupBy(item => new { item.ParameterId, item.ParameterName, item.ParameterDescription, item.ParameterType, item.ParameterTextValue }, item => item).Select(group => new ParameterGridModel
        {
            Id = group.Key.ParameterId,
            Name = group.Key.ParameterName,
            Description = group.Key.ParameterDescription,
            Type = group.Key.ParameterType,
            TextValue = group.Key.ParameterTextValue,
            Thresholds = group.OrderBy(item => item.ThresholdDescriptorSortOrder).Select(item => new ParameterThresholdGridModel
            {
                ThresholdDescriptorId = item.ThresholdDescriptorId,
                Value = item.Value,
            }).ToArray()
        }).AsQueryable().ToGridRequestResult(options);
    }

    private void EnsureParameterCanBeChanged(long id)
    {
        var linkedParameters = this.GetLinkedParametersToActiveControlPrograms(new[] { id });
        if (linkedParameters.Any())
        {
            // The message names only the first linked parameter returned.
            throw new System.InvalidOperationException(this.localizer.Translate("cannotChangeParameter0LinkedToActiveControlProgramVersion", linkedParameters.First()));
        }
    }

    /// <summary>
    /// The params array lets Delete pass a single id and BulkDelete pass a whole array to the same
    /// check.
    /// </summary>
    private void EnsureParameterCanBeDeleted(params long[] ids)
    {
        var linkedParameters = this.GetLinkedParametersToActiveControlPrograms(ids);
        if (linkedParameters.Any())
        {
            throw new System.InvalidOperationException(this.localizer.Translate("cannotRemoveParameter0LinkedToActiveControlProgramVersion", linkedParameters.First()));
        }
    }
}
