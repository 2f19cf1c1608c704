/*
 * Keeps IndicatorValidationSubscriptionService in step with ORM changes: an indicator being
 * removed, an equipment's EnableRealTimeValidation being toggled, or a control-program version's
 * VersionStatus changing. Each handler works out the affected indicator ids by querying versions,
 * their parameter sets and subprogram parameter sets, and equipment with validation enabled. It
 * then defers Subscribe or Unsubscribe until the outermost transaction has completed. The private
 * helpers share one query shape with the startup query in the subscription service.
 */
using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationSubscriptionServiceWatcher(
    ISystemSessionExecutor systemSessionExecutor,
    IndicatorValidationSubscriptionService indicatorValidationSubscriptionService)
    : IRemovingWatcher<Indicator>,
        IPropertyChangeWatcher<Equipment>,
        IPropertyChangeWatcher<VersionOfControlProgram>
{
    public void OnEntityRemoving(Indicator entity)
    {
        // The id is read now, while the entity is in the session; the deferred callback only uses
        // this number.
        var indicatorId = entity.Id;
        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(_ =>
        {
            indicatorValidationSubscriptionService.Unsubscribe(indicatorId);
        });
    }

    public void OnEntityPropertyChanged(Equipment entity, FieldInfo fieldInfo, object oldValue, object newValue)
    {
        if (fieldInfo.Name != nameof(Equipment.EnableRealTimeValidation))
            return;

        // newValue is unboxed as bool, so any other runtime type would throw InvalidCastException.
        if ((bool)newValue)
            OnEnableRealTimeValidation(entity.Id);
        else
            OnDisableRealTimeValidation(entity.Id);
    }

    public void OnEnableRealTimeValidation(long workCenterId)
    {
        var versionsQuery = Query.All<VersionOfControlProgram>()
            .Where(version => version.VersionStatus == Status.Active);

        var workCentersQuery = Query.All<Equipment>()
            .Where(workCenter => workCenter.Id == workCenterId)
            .Where(workCenter => workCenter.EnableRealTimeValidation);

        // The ids are read now in the current session; only the Subscribe calls wait for the
        // outermost transaction.
        var indicatorIds = GetIndicatorIdsByControlProgramVersionsAndWorkCenters(
            versionsQuery,
            workCentersQuery);
        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(_ =>
        {
            foreach (var indicatorId in indicatorIds)
                indicatorValidationSubscriptionService.Subscribe(indicatorId);
        });
    }

    public void OnDisableRealTimeValidation(long workCenterId)
    {
        // Every non-threshold indicator owned by the equipment is unsubscribed, linked to an
        // active version or not; Unsubscribe ignores ids that were never subscribed.
        var indicatorIds = Query.All<Indicator>()
            .Where(indicator => indicator.Owner.Id == workCenterId)
            .Where(indicator => !(indicator is ThresholdIndicator))
            .Select(indicator => indicator.Id)
            .ToArray();

        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(_ =>
        {
            foreach (var indicatorId in indicatorIds)
                indicatorValidationSubscriptionService.Unsubscribe(indicatorId);
        });
    }

    public void OnEntityPropertyChanged(VersionOfControlProgram entity, FieldInfo fieldInfo, object oldValue,
        object newValue)
    {
        if (fieldInfo.Name != nameof(VersionOfControlProgram.VersionStatus))
            return;

        // Any status other than Active, including a change between two inactive statuses, takes
        // the deactivate path.
        if ((Status)newValue == Status.Active)
            OnControlProgramVersionActivate(entity.Id);
        else
            OnControlProgramVersionDeactivate(entity.Id);
    }

    public void OnControlProgramVersionActivate(long controlProgramVersionId)
    {
        // Unlike the other handlers, the query itself is deferred and runs in a system session, so
        // it reads the version after the transaction has completed.
        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(_ =>
        {
            systemSessionExecutor.Execute(() =>
            {
                var versionsQuery = Query.All<VersionOfControlProgram>()
                    .Where(version => version.Id == controlProgramVersionId)
                    .Where(version => version.VersionStatus == Status.Active);

                var indicatorIds = GetIndicatorIdsByControlProgramVersions(versionsQuery);

                foreach (var indicatorId in indicatorIds)
                    indicatorValidationSubscriptionService.Subscribe(indicatorId);
            });
        });
    }

    public void OnControlProgramVersionDeactivate(long controlProgramVersionId)
    {
        // Filtered by id only, not by status, so the version's indicators are found whatever its
        // new status.
        var versionsQuery = Query.All<VersionOfControlProgram>()
            .Where(version => version.Id == controlProgramVersionId);

        var indicatorIds = GetIndicatorIdsByControlProgramVersions(versionsQuery);

        // Indicators still reached through another active version stay subscribed; e.g. this
        // version yields {1,2,3} and the others yield {2}, so only 1 and 3 are unsubscribed.
        var otherLinkedIndicatorIds = GetIndicatorIdsOfLinkedParametersExceptOf(controlProgramVersionId);

        var indicatorIdsToUnsubscribe = indicatorIds
            .Where(indicatorId => !otherLinkedIndicatorIds.Contains(indicatorId))
            .ToArray();

        // No deferred callback is registered when nothing is left to unsubscribe.
        if (indicatorIdsToUnsubscribe.Length == 0)
            return;

        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(_ =>
        {
            foreach (var indicatorId in indicatorIdsToUnsubscribe)
                indicatorValidationSubscriptionService.Unsubscribe(indicatorId);
        });
    }

    //indicators of programs and subprograms of specific versions of controlProgramParameters
    private static long[] GetIndicatorIdsByControlProgramVersions(IQueryable<VersionOfControlProgram> versionsQuery)
    {
        // Restricts the result to indicators owned by equipment with real-time validation enabled.
        var workCentersQuery = Query.All<Equipment>()
            .Where(workCenter => workCenter.EnableRealTimeValidation);
        return GetIndicatorIdsByControlProgramVersionsAndWorkCenters(versionsQuery, workCentersQuery);
    }

    private static long[] GetIndicatorIdsOfLinkedParametersExceptOf(long controlProgramVersionId)
    {
        // Active versions other than the given one; their indicators must not be unsubscribed.
        return GetIndicatorIdsByControlProgramVersions(
            Query.All<VersionOfControlProgram>()
                .Where(version => version.VersionStatus == Status.Active)
                .Where(version => version.Id != controlProgramVersionId)
        );
    }

    private static long[] GetIndicatorIdsByControlProgramVersionsAndWorkCenters(
        IQueryable<VersionOfControlProgram> versionsQuery,
        IQueryable<Equipment> workCentersQuery)
    {
        //ControlProgramParameters linked to VersionOfControlProgram
        var versionLinkedParameters = versionsQuery
            .SelectMany(version => version.LinkedParameterSets)
            .SelectMany(link => link.ParametersSet.Parameters);

        //And ControlProgramParameters linked to linked VersionOfControlPrograms
        var subprogramLinkedParameters = versionsQuery
            .SelectMany(version => version.LinkedSubprograms)
            .SelectMany(link => link.ParametersSetLinks)
            .SelectMany(link => link.ParametersSet.Parameters);

        // ToArray runs the query immediately, so the ids are fixed before any deferred callback
        // uses them.
        var indicatorIds = versionLinkedParameters
            .Union(subprogramLinkedParameters)
            .SelectMany(parameter => parameter.LinkedIndicators)
            .Join(workCentersQuery, left => left.Owner.Id, right => right.Id, (left, right) => left.Id)
            .Distinct()
            .ToArray();
        return indicatorIds;
    }
}
