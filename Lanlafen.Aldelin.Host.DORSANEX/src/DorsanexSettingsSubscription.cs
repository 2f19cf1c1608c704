/*
 * Notifies a SignalR client whenever one of a fixed set of DORSANEX settings emits a value.
 * Subscribe subscribes to the base observable of each listed setting and sends that setting's SID,
 * in upper case, with the emitted value. Dispose releases all of those subscriptions. The
 * parameter type carries no data, so every instance is equal and hashes to 1.
 */
using DORSANEX.Core.Microservice.SignalR;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DorsanexSettingsChangedResponse
{
    public required string Sid { get; set; }
    public required object Value { get; set; }
}

public class DorsanexSettingsChangedParams : SignalRSubscriptionParams
{
    public override int GetHashCode()
    {
        return 1;
    }

    public override bool Equals(object obj)
    {
        return obj is DorsanexSettingsChangedParams;
    }
}

public sealed class DorsanexSettingsSubscription(DorsanexSettings dorsanexSettings, ISignalRClient client, DorsanexSettingsChangedParams param) 
    : SignalRSubscription<ISignalRClient, DorsanexSettingsChangedParams>(client, param)
{
    /// <summary>
    /// Starts as an empty array, so Dispose before Subscribe loops over nothing instead of failing
    /// on null.
    /// </summary>
    private IDisposable[] subscriptions = Array.Empty<IDisposable>();

    /// <inheritdoc />
    public override void Subscribe()
    {
        // Only settings listed in this array reach clients; adding one here is enough to publish
        // its changes. ToArray forces the Select, so every observable is subscribed here rather
        // than lazily.
        subscriptions = new ISetting[]
        {
            dorsanexSettings.AllowOutputInOperator,
            dorsanexSettings.OvertimeByOperator,
            dorsanexSettings.OvertimeDuration,
            dorsanexSettings.OvertimePercent,
            dorsanexSettings.AllowUnknownOutput,
            dorsanexSettings.OperatorMustSplitJobOvertime,
            dorsanexSettings.RequireCommentForAcceptedOutput,
            dorsanexSettings.RequireCommentForUnknownOutput,
            dorsanexSettings.RequireCommentForRejectedOutput,
            dorsanexSettings.RequireReasonWithUnderproduction,
            dorsanexSettings.OverproductionProhibition,
            dorsanexSettings.ShowSkippedJobsInOperator,
            dorsanexSettings.OperatorMustOpenPersonalShift,
            dorsanexSettings.OperatorCanMoveJobs,
            dorsanexSettings.UseComponentConsumption,
            dorsanexSettings.ShowOperatorDowntimesCountInBottomPanel,
            dorsanexSettings.OperatorJobsLoadPeriodHoursBefore,
            dorsanexSettings.OperatorJobsLoadPeriodHoursAfter,
        }.Select(setting => setting.BaseObservable().Subscribe(v =>
            {
                Client.DorsanexSettingsChanged(new DorsanexSettingsChangedResponse
                {
                    Sid = setting.SID.ToString().ToUpper(),
                    Value = v
                });
            })
        ).ToArray();
    }

    /// <inheritdoc />
    public override void Dispose()
    {
        foreach (var subscription in subscriptions)
        {
            subscription.Dispose();
        }
    }
}
