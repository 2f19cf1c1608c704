/*
 * Computes the effective thresholds of one indicator for a given work center, control program
 * version and optional subprogram. EvaluateThresholds finds the parameters linked to the indicator
 * and loads their thresholds and matching redefinitions in one read, grouped per parameter.
 * GetThresholds then merges these per threshold descriptor in three passes: common values,
 * redefinitions without a work center, and redefinitions for the requested work center. Each later
 * pass overwrites the entries of the earlier ones. ApplyThreshold holds the merge rule, and the
 * descriptor cache supplies type and tolerance and fills in descriptors that are still missing.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
  /// <summary>
  /// Keeps no per-call state: each evaluation builds its own dictionaries, and only the two
  /// injected services are shared between calls.
  /// </summary>
  public class IndicatorToParameterFactory
  {
    private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
    private readonly ThresholdDescriptorCache thresholdDescriptorCache;
    
    /// <summary>
    /// Uses parameter sets linked to the version only while that version is Active. The result
    /// selector emits a parameter id once per matching indicator, so a parameter reached through
    /// several sets repeats, which the later Contains filter tolerates. ToArray runs inside the
    /// read scope, so the query executes before the scope ends.
    /// </summary>
    private long[] GetLinkedToProgramParameterIds(long indicatorId, long controlProgramVersionId) =>
      dbContextExecutor.ExecuteRead(dbContext =>
        dbContext.Session.Query.All<VersionOfControlProgramToParametersSetLink>()
          .Where(link => link.VersionOfControlProgram.Id == controlProgramVersionId
                         && link.VersionOfControlProgram.VersionStatus == Status.Active)
          .SelectMany(link => link.ParametersSet.Parameters)
          .SelectMany(parameter => parameter.LinkedIndicators.Where(indicator => indicator.Id == indicatorId), (parameter, indicator) => parameter.Id)
          .ToArray());
    
    /// <summary>
    /// Same lookup as for the program, but it goes through the subprogram link and also requires
    /// that link's subprogram to be subprogramId.
    /// </summary>
    private long[] GetLinkedToSubprogramParameterIds(long indicatorId, long controlProgramVersionId, long subprogramId) =>
      dbContextExecutor.ExecuteRead(dbContext =>
        dbContext.Session.Query.All<SubprogramToParametersSetLink>()
          .Where(link => link.SubprogramLink.VersionOfControlProgram.Id == controlProgramVersionId
                         && link.SubprogramLink.VersionOfControlProgram.VersionStatus == Status.Active
                         && link.SubprogramLink.Subprogram.Id == subprogramId)
          .SelectMany(link => link.ParametersSet.Parameters)
          .SelectMany(parameter => parameter.LinkedIndicators.Where(indicator => indicator.Id == indicatorId), (parameter, indicator) => parameter.Id)
          .ToArray());
    
    private ParameterThresholdItemInternal[] GetParameterThresholdItems(long[] parameterIds, long controlProgramVersionId, long? subprogramId)
    {
      // The projection and both Where clauses run as one database query. A redefinition takes its
      // program version from its program-version link when that link is set, otherwise from its
      // subprogram link.
      return dbContextExecutor.ExecuteRead(dbContext =>
          dbContext.Session.Query.All<ParameterThreshold>()
            .Where(threshold => parameterIds.Contains(threshold.Parameter.Id))
            .Select(threshold => new
            {
              ParameterId = threshold.Parameter.Id,
              ThresholdDescriptorId = threshold.ThresholdDescriptor.Id,
              threshold.Value,
              Redefined = threshold.Redefinition != null,
              ControlProgramVersionId = threshold.Redefinition != null
                ? (threshold.Redefinition.ControlProgramVersionLink != null
                  ? threshold.Redefinition.ControlProgramVersionLink.VersionOfControlProgram.Id
                  : threshold.Redefinition.SubprogramLink.SubprogramLink.VersionOfControlProgram.Id)
                : (long?)null,
              SubprogramId = threshold.Redefinition != null ? threshold.Redefinition.SubprogramLink.SubprogramLink.Subprogram.Id : (long?)null,
              WorkCenterId = threshold.Redefinition != null ? threshold.Redefinition.WorkCenter.Id : (long?)null
            })
            .Where(item =>
              !item.Redefined
              || (item.ControlProgramVersionId == controlProgramVersionId
                  && item.SubprogramId == subprogramId))
            .Select(item => new
            {
              item.ParameterId,
              item.ThresholdDescriptorId,
              item.Value,
              item.Redefined,
              item.WorkCenterId
            })
            .ToArray())
        .GroupBy(item => item.ParameterId)
        .Select(group =>
          new ParameterThresholdItemInternal(
            group.Key,
            group
              .Where(thresholdItem => !thresholdItem.Redefined)
              .Select(thresholdItem =>
                new ThresholdItemInternal(thresholdItem.ThresholdDescriptorId, thresholdItem.Value))
              .ToArray(),
            group
              .Where(thresholdItem => thresholdItem.Redefined)
              .Select(thresholdItem =>
                new RedefinitionItemInternal(
                  thresholdItem.WorkCenterId,
                  new ThresholdItemInternal(thresholdItem.ThresholdDescriptorId, thresholdItem.Value)))
              .ToArray()))
        .ToArray();
    }

    private Dictionary<long, ThresholdItem> GetThresholds(long workCenterId, ParameterThresholdItemInternal[] parameterThresholds)
    {
      // Keyed by threshold descriptor id rather than parameter id, so different parameters with
      // the same descriptor compete for one entry. The call order sets precedence: work-center
      // redefinitions, then general redefinitions, then common values.
      var thresholds = new Dictionary<long, ThresholdItem>();
      ApplyCommonThresholds(thresholds, parameterThresholds);
      ApplyRedefinitions(thresholds, parameterThresholds);
      ApplyRedefinitionsOnWorkCenter(workCenterId, thresholds, parameterThresholds);
      return thresholds;
    }

    /// <summary>
    /// Применение порогов из описания параметров контрольных программ, использованных в заказе.
    /// </summary>
    /// <param name="thresholds">Результирующий список.</param>
    /// <param name="parameterThresholds">Элементы для анализа.</param>
    private void ApplyCommonThresholds(Dictionary<long, ThresholdItem> thresholds, ParameterThresholdItemInternal[] parameterThresholds)
    {
      foreach (var parameterThreshold in parameterThresholds)
      {
        foreach (var threshold in parameterThreshold.Thresholds)
        {
          ApplyThreshold(thresholds, parameterThreshold.ParameterId, threshold.ThresholdDescriptorId, threshold.Value);
        }
      }
    }

    /// <summary>
    /// Применение порогов к статусам ПО.
    /// </summary>
    private void ApplyRedefinitions(Dictionary<long, ThresholdItem> thresholds, ParameterThresholdItemInternal[] parameterThresholds)
    {
      // Redefinitions merge in a separate dictionary so that they combine only with each other
      // under ApplyThreshold's rules. They then replace the common entry outright. For example, a
      // common Upper of 8 and a redefined Upper of 12 yield 12, not the tighter 8.
      var removeRedefinitions = new Dictionary<long, ThresholdItem>();
      foreach (var parameterThreshold in parameterThresholds)
      {
        foreach (var redefinition in parameterThreshold.Redefinitions.Where(item => item.WorkCenterId == null)) // null - это редефинишены к статусам ПО.
        {
          ApplyThreshold(removeRedefinitions, parameterThreshold.ParameterId, redefinition.Value.ThresholdDescriptorId, redefinition.Value.Value);
        }
      }

      foreach (var keyValuePair in removeRedefinitions)
      {
        // The indexer adds a missing key or overwrites an existing one, so every descriptor
        // touched by a redefinition ends up with the redefined entry.
        thresholds[keyValuePair.Key] = keyValuePair.Value;
      }
    }

    /// <summary>
    /// Применение порогов к статусам ПО для оборудования.
    /// </summary>
    private void ApplyRedefinitionsOnWorkCenter(long workCenterId, Dictionary<long, ThresholdItem> thresholds, ParameterThresholdItemInternal[] parameterThresholds)
    {
      var removeRedefinitions = new Dictionary<long, ThresholdItem>();
      foreach (var parameterThreshold in parameterThresholds)
      {
        // Only redefinitions for the requested work center count here. Their merged entries
        // override both earlier passes for the same descriptors.
        foreach (var redefinition in parameterThreshold.Redefinitions.Where(item => item.WorkCenterId == workCenterId)) // не null - это редефинишены к статусам ПО для конкретного оборудования.
        {
          ApplyThreshold(removeRedefinitions, parameterThreshold.ParameterId, redefinition.Value.ThresholdDescriptorId, redefinition.Value.Value);
        }
      }

      foreach (var keyValuePair in removeRedefinitions)
      {
        thresholds[keyValuePair.Key] = keyValuePair.Value;
      }
    }

    /// <summary>
    /// Применение одного порога.
    /// </summary>
    /// <param name="thresholds">Список порогов.</param>
    /// <param name="parameterId">Id параметра.</param>
    /// <param name="thresholdDescriptorId">Id порога.</param>
    /// <param name="newValue">Новое значение порога.</param>
    private void ApplyThreshold(Dictionary<long, ThresholdItem> thresholds, long parameterId, long thresholdDescriptorId, decimal? newValue)
    {
      // A descriptor that is absent from the cache contributes nothing, even if its value is set.
      var thresholdDescriptor = thresholdDescriptorCache.Get(thresholdDescriptorId);
      if (thresholdDescriptor == null)
      {
        return;
      }

      var thresholdType = thresholdDescriptor.Type;
      var thresholdTolerantValue = thresholdDescriptor.TolerantValue;
      var hasValue = thresholds.TryGetValue(thresholdDescriptorId, out var item);

      // The first value for a descriptor is recorded even when it is null, except for Nominal. A
      // null Nominal is not stored, so a later non-null Nominal value is added as the first one.
      if (!hasValue && (newValue != null || thresholdType != ThresholdType.Nominal))
      {
        thresholds.Add(thresholdDescriptorId, new ThresholdItem(parameterId, thresholdDescriptorId, thresholdType, thresholdTolerantValue, newValue));
        return;
      }
      
      // A null value never changes an existing entry.
      if (newValue == null)
      {
        return;
      }

      // An Upper or Lower entry stored with a null value is replaced by the first real value,
      // before any comparison.
      if (item.Value == null && thresholdType != ThresholdType.Nominal)
      {
        thresholds[thresholdDescriptorId] = new ThresholdItem(parameterId, thresholdDescriptorId, thresholdType, thresholdTolerantValue, newValue);
        return;
      }

      switch (thresholdType)
      {
        case ThresholdType.Upper:
          // Upper keeps the smallest value. For example, 10 then 8 gives 8, with the parameter
          // that supplied 8. But 8 then 10 stays 8.
          if (newValue < item.Value)
          {
            thresholds[thresholdDescriptorId] = new ThresholdItem(parameterId, thresholdDescriptorId, thresholdType, thresholdTolerantValue, newValue);
          }
          break;
        
        case ThresholdType.Lower:
          // Lower keeps the largest value. For example, 3 then 5 gives 5, while 5 then 3 stays 5.
          if (newValue > item.Value)
          {
            thresholds[thresholdDescriptorId] = new ThresholdItem(parameterId, thresholdDescriptorId, thresholdType, thresholdTolerantValue, newValue);
          }
          break;
        
        case ThresholdType.Nominal:
          // Equal Nominal values keep the first parameter. Differing values, for example 5 then 6,
          // give an entry with no parameter and no value. Because that value is null, later
          // Nominal values match neither branch, so the conflict persists.
          if (item.Value != null && newValue != (decimal)item.Value)
          {
            thresholds[thresholdDescriptorId] = new ThresholdItem(null, thresholdDescriptorId, thresholdType, thresholdTolerantValue, null);
          }
          break;
      }
    }

    /// <summary>
    /// Расчет порогов для ПО.
    /// </summary>
    /// <param name="indicatorId">Id ПО.</param>
    /// <param name="workCenterId">Id рабочего центра.</param>
    /// <param name="controlProgramVersionId">Id версии контрольной программы.</param>
    /// <param name="subprogramId">Id подпрограммы.</param>
    public ThresholdItem[] EvaluateThresholds(long indicatorId, long workCenterId, long controlProgramVersionId, long? subprogramId)
    {
      // The cast only runs on the branch where subprogramId is known to be non-null.
      var parameterIds = subprogramId == null
        ? GetLinkedToProgramParameterIds(indicatorId, controlProgramVersionId)
        : GetLinkedToSubprogramParameterIds(indicatorId, controlProgramVersionId, (long)subprogramId);

      // Returning here skips the placeholder step, so an indicator with no linked parameters gets
      // an empty array rather than one entry per descriptor.
      if (parameterIds.Length == 0)
      {
        return Array.Empty<ThresholdItem>();
      }

      var parameterThresholds = GetParameterThresholdItems(parameterIds, controlProgramVersionId, subprogramId);
      // Parameters without any applicable threshold rows also give an empty array.
      if (parameterThresholds.Length == 0)
      {
        return Array.Empty<ThresholdItem>();
      }

      var thresholds = GetThresholds(workCenterId, parameterThresholds);
      // Adds an entry with null parameter and null value for each cached descriptor not yet
      // present. The result therefore covers every cached descriptor, each under its own key.
      foreach (var thresholdDescriptor in thresholdDescriptorCache.GetAll())
      {
        if (!thresholds.ContainsKey(thresholdDescriptor.Id))
        {
          thresholds.Add(thresholdDescriptor.Id, new ThresholdItem(null, thresholdDescriptor.Id, thresholdDescriptor.Type, thresholdDescriptor.TolerantValue, null));
        }
      }

      return thresholds.Values.ToArray();
    }

    /// <summary>
    /// Holds one parameter's common thresholds and its redefinitions that passed the version and
    /// subprogram filter.
    /// </summary>
    private record ParameterThresholdItemInternal(long ParameterId, ThresholdItemInternal[] Thresholds, RedefinitionItemInternal[] Redefinitions);

    private record ThresholdItemInternal(long ThresholdDescriptorId, decimal? Value);

    /// <summary>
    /// A null WorkCenterId marks a redefinition that is not tied to a work center.
    /// ApplyRedefinitions uses those, and ApplyRedefinitionsOnWorkCenter uses the ones matching the
    /// requested work center.
    /// </summary>
    private record RedefinitionItemInternal(long? WorkCenterId, ThresholdItemInternal Value);

    /// <summary>
    /// The executor scopes each database read, and the cache is consulted on every ApplyThreshold
    /// call and once per evaluation for the placeholder entries.
    /// </summary>
    public IndicatorToParameterFactory(IInScopeExecutor<IDatabaseContext> dbContextExecutor, ThresholdDescriptorCache thresholdDescriptorCache)
    {
      this.dbContextExecutor = dbContextExecutor;
      this.thresholdDescriptorCache = thresholdDescriptorCache;
    }
  }
}
