/*
 * Keeps IndicatorValidationSubscriptionService in step with three kinds of data change: removal of
 * an indicator, a change of an equipment's EnableRealTimeValidation, and a change of a control
 * program version's VersionStatus. Each handler first copies the ids and new values it needs into
 * locals. It then defers the work to after the transaction. The deferred work re-queries inside a
 * system session and calls Subscribe or Unsubscribe once that session callback has returned.
 * Indicators are selected the same way as in the service's initialization: linked indicators of
 * main-program and subprogram parameters, kept only when their owner has real-time validation
 * enabled, and deduplicated.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class IndicatorValidationSubscriptionServiceWatcher :
 IRemovingWatcher<Indicator>, IPropertyChangeWatcher<Equipment>, IPropertyChangeWatcher<VersionOfControlProgram>
{
    private readonly IAfterTransactionExecutor afterTransactionExecutor;
    private readonly ISystemSessionExecutor systemSessionExecutor;
    private readonly IndicatorValidationSubscriptionService indicatorValidationSubscriptionService;

    public IndicatorValidationSubscriptionServiceWatcher(
        IAfterTransactionExecutor afterTransactionExecutor,
        ISystemSessionExecutor systemSessionExecutor,
        IndicatorValidationSubscriptionService indicatorValidationSubscriptionService)
    {
        this.afterTransactionExecutor = afterTransactionExecutor;
        this.systemSessionExecutor = systemSessionExecutor;
        this.indicatorValidationSubscriptionService = indicatorValidationSubscriptionService;
    }

   public void OnEntityRemoving(Indicator entity)
    {
        // Only the long id is captured by the deferred callback, read here while the entity is at
        // hand.
        var indicatorId = entity.Id;
        
        afterTransactionExecutor.Execute(_ => {
            indicatorValidationSubscriptionService.Unsubscribe(indicatorId);
        });
    }

    public void OnEntityPropertyChanged(Equipment entity, FieldInfo fieldInfo, object oldValue, object newValue)
    {
        // Changes to any other Equipment property are ignored.
        if (fieldInfo.Name != nameof(Equipment.EnableRealTimeValidation))
        {
            return;
        }

        // The cast holds because EnableRealTimeValidation is used as a bool in the queries of this
        // file.
        var enabled = (bool)newValue;
        var workCenterId = entity.Id;

        afterTransactionExecutor
            .Execute(_ => {
                if (enabled)                    
                {
                    OnEnableRealTimeValidation(workCenterId);
                }
                else
                {
                    OnDisableRealTimeValidation(workCenterId);
                }
            });
    }


    /// <summary>
    /// The equipment query checks EnableRealTimeValidation again, so if the flag has been turned
    /// off by the time this runs, no indicators are found and nothing is subscribed.
    /// </summary>
    public void OnEnableRealTimeValidation(long workCenterId)
    {
        // Filled inside the system-session callback; the subscribe loop runs after that callback
        // has returned.
        var indicatorModels = Array.Empty<IndicatorSimpleModel>();
        
        systemSessionExecutor.Execute(() =>
        {
            var activeVersionsQuery = Query.All<VersionOfControlProgram>()
                .Where(version => version.VersionStatus == Status.Active);
            
            var workCentersQuery = Query.All<Equipment>()
                .Where(workCenter => workCenter.Id == workCenterId)
                .Where(workCenter => workCenter.EnableRealTimeValidation);

            indicatorModels = GetIndicatorModelsByControlProgramVersionsAndWorkCenters(activeVersionsQuery, workCentersQuery);
        });

        foreach (var model in indicatorModels) 
        {
            indicatorValidationSubscriptionService.Subscribe(model);
        }
    }

    /// <summary>
    /// Does not look at control program links: every indicator owned by the equipment is
    /// unsubscribed, and ids that were never subscribed are ignored by the service.
    /// </summary>
    public void OnDisableRealTimeValidation(long workCenterId)
    {
        var indicatorIds = Array.Empty<long>();
        
        systemSessionExecutor.Execute(() =>
        {
            var indicatorQuery = Query.All<Indicator>().Where(indicator => indicator.Owner.Id == workCenterId);
            // ThresholdIndicator instances are left out of the ids to unsubscribe.
            indicatorIds = indicatorQuery.Where(indicator => !(indicator is ThresholdIndicator)).Select(indicator => indicator.Id).ToArray();
        });

        foreach (var indicatorId in indicatorIds)
        {
            indicatorValidationSubscriptionService.Unsubscribe(indicatorId);
        }
    }
    
    public void OnEntityPropertyChanged(VersionOfControlProgram entity, FieldInfo fieldInfo, object oldValue,
        object newValue)
    {
        if (fieldInfo.Name != nameof(VersionOfControlProgram.VersionStatus))
        {
            return;
        }

        // Any status other than Active is handled as a deactivation.
        var status = (Status)newValue;
        var controlProgramVersionId = entity.Id;
        
        afterTransactionExecutor
            .Execute(_ => {
                if (status == Status.Active)                    
                {
                    OnControlProgramVersionActivate(controlProgramVersionId);
                }
                else 
                {
                    OnControlProgramVersionDeactivate(controlProgramVersionId);
                }
            
            });
    }

    /// <summary>
    /// The query re-checks Active, so a version that changed status again before this ran yields no
    /// indicators.
    /// </summary>
    private void OnControlProgramVersionActivate(long controlProgramVersionId)
    {
        var indicatorModels = Array.Empty<IndicatorSimpleModel>();
        
        systemSessionExecutor.Execute(() =>
        {
            var activeVersionQuery = Query.All<VersionOfControlProgram>()
                .Where(version => version.Id == controlProgramVersionId)
                .Where(version => version.VersionStatus == Status.Active);

            indicatorModels = GetIndicatorModelsByControlProgramVersions(activeVersionQuery);
        });

        foreach (var model in indicatorModels) 
        {
            indicatorValidationSubscriptionService.Subscribe(model);
        }
    }

    /// <summary>
    /// Unsubscribes only indicators that no other active version still reaches. Example: this
    /// version reaches indicators 1 and 2, another active version reaches 2, so only 1 is
    /// unsubscribed.
    /// </summary>
    private void OnControlProgramVersionDeactivate(long controlProgramVersionId)
    {
        var indicatorIdsToUnsubscribe = Array.Empty<long>();
        
        systemSessionExecutor.Execute(() =>
        {
            // No Active filter is applied here, because this version's status has just moved away
            // from Active.
            var linkedIndicatorIds = GetIndicatorModelsByControlProgramVersions(Query.All<VersionOfControlProgram>().Where(version => version.Id == controlProgramVersionId))
                .Select(indicator => indicator.Id)
                .ToArray();
                
            // Both lists come from the same equipment filter, so an indicator counts as still in
            // use only when another active version reaches it through an enabled owner.
            var otherLinkedIndicatorIds = GetIndicatorModelsOfLinkedParametersExceptOf(controlProgramVersionId)
                .Select(indicator => indicator.Id)
                .ToArray();

            indicatorIdsToUnsubscribe = linkedIndicatorIds.Where(indicatorId => !otherLinkedIndicatorIds.Contains(indicatorId)).ToArray();
        });

        foreach (var indexId in indicatorIdsToUnsubscribe) 
        {
            indicatorValidationSubscriptionService.Unsubscribe(indexId);
        }
    }

    /// <summary>
    /// Applies the real-time-validation filter over all equipment, not one work center.
    /// </summary>
    private static IndicatorSimpleModel[] GetIndicatorModelsByControlProgramVersions(IQueryable<VersionOfControlProgram> versionsQuery) 
    {
        var workCentersQuery = Query.All<Equipment>()
                .Where(workCenter => workCenter.EnableRealTimeValidation);
        
        return GetIndicatorModelsByControlProgramVersionsAndWorkCenters(versionsQuery, workCentersQuery);
    }

    /// <summary>
    /// Covers every active version except the given one; an empty result means nothing else keeps
    /// an indicator subscribed.
    /// </summary>
    private static IndicatorSimpleModel[] GetIndicatorModelsOfLinkedParametersExceptOf(long controlProgramVersionId) 
    {
        var casesQuery = Query.All<VersionOfControlProgram>()
            .Where(version => version.VersionStatus == Status.Active)
            .Where(version => version.Id != controlProgramVersionId);
        
        return GetIndicatorModelsByControlProgramVersions(casesQuery);
    }
    
    /// <summary>
    /// Union merges the parameters from both paths, the Join keeps indicators whose Owner is in
    /// workCentersQuery, and Distinct removes repeats. ToArray runs the query at once, so results
    /// are read inside the caller's system session.
    /// </summary>
    private static IndicatorSimpleModel[] GetIndicatorModelsByControlProgramVersionsAndWorkCenters(IQueryable<VersionOfControlProgram> versionsQuery, IQueryable<Equipment> workCentersQuery) 
    {
        var controlProgramParametersInMainPrograms = versionsQuery
            .SelectMany(version => version.LinkedParameterSets)
            .SelectMany(link => link.ParametersSet.Parameters);
    
        var controlProgramParametersInSubprograms = versionsQuery
            .SelectMany(version => version.LinkedSubprograms)
            .SelectMany(link => link.ParametersSetLinks)
            .SelectMany(link => link.ParametersSet.Parameters);
            
        return controlProgramParametersInMainPrograms
            .Union(controlProgramParametersInSubprograms)
            .SelectMany(parameter => parameter.LinkedIndicators)
            .Join(workCentersQuery, left => left.Owner.Id, right => right.Id, (left, _) => left)
            .Distinct()
            .Select(indicator => new IndicatorSimpleModel(indicator))
            .ToArray();
    }
}
