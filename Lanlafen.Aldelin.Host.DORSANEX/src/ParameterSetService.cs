/*
 * Serves parameter sets. Get, list, create and update pass straight to the repository, while
 * clone, delete and the parameter and work-center lookups query the database session directly.
 * Clone builds a new set entity from an existing one with a copy name that does not clash, the
 * same structure links, and its parameters with their unredefined thresholds, then reads the
 * result back through the repository. Both delete paths run the change check on their ids before
 * removing anything.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  internal partial class ParameterSetService : IParameterSetService
  {
    private readonly IDatabaseContext dbContext;
    private readonly RepositoryBase<ControlProgramParametersSet, ParameterSetBaseModel, ParameterSetBaseModel> repository;
    private readonly ParameterIdNameMapper parameterIdNameMapper;
    private readonly ILocalizationService<LocalizationResources> localizer;

    public ParameterSetService(
      IDatabaseContext dbContext,
      RepositoryBase<ControlProgramParametersSet, ParameterSetBaseModel, ParameterSetBaseModel> repository,
      ParameterIdNameMapper parameterIdNameMapper,
      ILocalizationService<LocalizationResources> localizer)
    {
      this.dbContext = dbContext;
      this.repository = repository;
      this.parameterIdNameMapper = parameterIdNameMapper;
      this.localizer = localizer;
    }

    public ParameterSetBaseModel Get(long id)
    {
      return repository.Get(id);
    }

    public ParameterSetBaseModel[] GetList()
    {
      return repository.Get().ToArray();
    }

    public ParameterSetBaseModel Create(ParameterSetBaseModel model)
    {
      return repository.Add(model);
    }

    public ParameterSetBaseModel Update(ParameterSetBaseModel model)
    {
      return repository.Update(model);
    }

    public ParameterSetBaseModel Clone(long id)
    {
      var existing = dbContext.Session.Query.Single<ControlProgramParametersSet>(id);
      var name = existing.Name;
      // Every stored name that starts with the source name, ignoring case, is passed to
      // GetCopyName so it can pick a name not already in that list.
      var query = dbContext.Session.Query.All<ControlProgramParametersSet>()
        .Where(x => x.Name.ToLower().StartsWith(name.ToLower()))
        .Select(x => x.Name);
      var newName = EntityHelper.GetCopyName(name, query, localizer);

      var newParameterSet = new ControlProgramParametersSet();
      // Name, category and description are set inside ExecuteForSupportedLanguages, the same way
      // the parameter's localized fields are copied below.
      LocalizationManager.ExecuteForSupportedLanguages(() =>
      {
        newParameterSet.Name = newName;
        newParameterSet.Category = existing.Category;
        newParameterSet.Description = existing.Description;
      });
      // A link with a work center is copied as a work-center link even if it also has a group; a
      // link with neither is skipped.
      foreach (var link in existing.LinkedStructures)
      {
        if (link.WorkCenter is not null)
        {
          _ = new ParameterSetToStructureLink(newParameterSet, link.WorkCenter);
        }
        else if (link.Group is not null)
        {
          _ = new ParameterSetToStructureLink(newParameterSet, link.Group);
        }
      }
      // Parameters are copied in ascending id order, so the copies are created in the same order
      // as the originals.
      foreach (var parameter in existing.Parameters.OrderBy(parameter => parameter.Id))
      {
        var newParameter = new ControlProgramParameter(newParameterSet);
        LocalizationManager.ExecuteForSupportedLanguages(() =>
        {
          newParameter.Name = parameter.Name;
          newParameter.Description = parameter.Description;
        });
        newParameter.Type = parameter.Type;
        newParameter.TextValue = parameter.TextValue;
        newParameter.CalculatedExpression = parameter.CalculatedExpression;
        // The linked indicators themselves are shared with the source parameter; only the list
        // entries are added.
        newParameter.LinkedIndicators.AddRange(parameter.LinkedIndicators);
        // Only thresholds with no redefinition are copied, so the clone carries base values and
        // none of the redefined ones.
        foreach (var value in parameter.Thresholds.Where(value => value.Redefinition == null))
        {
          new ParameterThreshold
          {
            Parameter = newParameter,
            ThresholdDescriptor = value.ThresholdDescriptor,
            Value = value.Value
          };
        }
      }
      
      // Reading the new set back by id gives the caller the same model shape as Get.
      return repository.Get(newParameterSet.Id);
    }

    public void Delete(long id)
    {
      // The single id is wrapped in an array so Delete and BulkDelete use the same check.
      EnsureParameterSetCanBeChanged(new[] { id });
      repository.Delete(id);
    }

    public void BulkDelete(long[] ids)
    {
      EnsureParameterSetCanBeChanged(ids);
      // Every set whose id is in ids is removed through one query; an empty array matches nothing,
      // and duplicate ids add nothing.
      var query = dbContext.Session.Query.All<ControlProgramParametersSet>().Where(parameterSet => ids.Contains(parameterSet.Id));
      Session.Current.Remove(query);
    }

    public IdNameModel[] GetParameters(long id)
    {
      return dbContext.Session.Query.Single<ControlProgramParametersSet>(id).Parameters.Select(parameterIdNameMapper.Map).ToArray();
    }
    
    public IdNameModel[] GetLinkedWorkCenters(long id)
    {
      var parameterSet = dbContext.Session.Query.Single<ControlProgramParametersSet>(id);

      var fromWorkCenters = parameterSet.LinkedStructures
        .Where(link => link.WorkCenter != null)
        .Select(link => new IdNameModel { Id = link.WorkCenter.Id, Name = link.WorkCenter.Name });

      var fromGroups = parameterSet.LinkedStructures
        .Where(link => link.Group != null)
        .SelectMany(link => link.Group.WorkCentres.Select(workCenter => new IdNameModel {Id = workCenter.Id, Name = workCenter.Name}));

      // A work center reached both directly and through a group, or through two groups, appears
      // once: DistinctBy keeps the first entry per id, so if id 5 is in both lists, the direct
      // link's entry is kept.
      return fromWorkCenters.Union(fromGroups).AsEnumerable().DistinctBy(item => item.Id).ToArray();
    }
  }
}
