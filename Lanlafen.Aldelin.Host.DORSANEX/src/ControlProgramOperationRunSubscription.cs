/*
 * Pushes control program updates for one technology operation run to a SignalR client. Subscribe
 * reads the driver identifier of the run's job equipment under a system session. If one is found,
 * it listens to two event streams filtered by that driver id: program download records and NC
 * program change events. A download record triggers a fresh read of the run through the mapper. A
 * program change builds the response from the event's main program name and the run's planned
 * program version. Each handler logs its own exceptions without rethrowing them, and Dispose
 * releases every stream subscription that was added.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class ControlProgramOperationRunSubscription(
    IEventSource eventSource,
    JobTechnologyOperationRunMapper jobTechnologyOperationRunMapper,
    ISystemSessionExecutor systemSessionExecutor,
    ILogger<ControlProgramOperationRunSubscription> logger,
    ISignalRClient client,
    ControlProgramOperationRunChangedParams request)
    : SignalRSubscription<ISignalRClient, ControlProgramOperationRunChangedParams>(client, request)
{
    /// <summary>
    /// Stays empty when no driver id is found; otherwise Subscribe adds two entries, and Dispose
    /// walks the whole list.
    /// </summary>
    private readonly List<IDisposable> subscriptions = new();

    /// <summary>
    /// The record's contents are not read; its arrival alone causes the run to be re-read by id and
    /// the full state to be sent again.
    /// </summary>
    private void HandleDownloadProgram(DownloadProgramRecordModel downloadProgramRecordModel)
    {
        try
        {
            var operationRun = systemSessionExecutor.Execute(() =>
                jobTechnologyOperationRunMapper.GetNcProgramOperationRun(Request.TechnologyOperationRunId));

            Client.ControlProgramOperationRunChanged(new ControlProgramOperationRunChangedResponse()
            {
                ControlProgramCompareResult = operationRun.ControlProgramCompareResult,
                ControlProgramNameOnWorkCenter = operationRun.ControlProgramNameOnWorkCenter,
                DownloadProgramRecordId = operationRun.DownloadProgramRecordId,
                Version = operationRun.Version
            });
        }
        catch (Exception e)
        {
            logger.LogError(e, "Error handling event");
        }
    }

    private void HandleProgramChanged(ObjectChanged<NCProgramEventInfo> x)
    {
        try
        {
            // The lookup and the version mapping both run inside the system session executor, and
            // only the finished response is used outside it.
            var responseMessage = systemSessionExecutor.Execute(() =>
            {
                var ncProgramJobTechnologyOperationRun = Query.SingleOrDefault<NcProgramJobTechnologyOperationRun>(Request.TechnologyOperationRunId);
                var equipment = ncProgramJobTechnologyOperationRun.Job.Equipment;
                var plannedProgramVersion = ncProgramJobTechnologyOperationRun.GetPlannedProgramVersion();
                // If there is a planned version, the program named by the event is compared with it
                // by name. If not, it is NoProgram with a null Version. The program name always comes
                // from the event.
                return plannedProgramVersion != null
                    ? new ControlProgramOperationRunChangedResponse()
                    {
                        ControlProgramCompareResult = FileNameHelper.Equals(plannedProgramVersion.FileName, x.NewValue.MainProgram ?? string.Empty)
                            ? ControlProgramCompareResult.Valid : ControlProgramCompareResult.InvalidName,
                        ControlProgramNameOnWorkCenter = x.NewValue.MainProgram,
                        Version = jobTechnologyOperationRunMapper.GetVersionInfo(plannedProgramVersion)
                    }
                    : new ControlProgramOperationRunChangedResponse()
                    {
                        ControlProgramCompareResult = ControlProgramCompareResult.NoProgramIsSelectedOnCnc,
                        ControlProgramNameOnWorkCenter = x.NewValue.MainProgram,
                        Version = null
                    };
            });

            Client.ControlProgramOperationRunChanged(responseMessage);
        }
        catch (Exception e)
        {
            logger.LogError(e, "Error handling event");
        }
    }

    public override void Subscribe()
    {
        // Selects only DriverIdentifier for the requested run id. SingleOrDefault yields null when
        // no run has that id.
        var driverId = systemSessionExecutor.Execute(() => Query.All<NcProgramJobTechnologyOperationRun>()
            .Where(operationRun => operationRun.Id == Request.TechnologyOperationRunId)
            .Select(operationRun => operationRun.Job.Equipment.DriverIdentifier)
            .SingleOrDefault());

        // Without a driver id there is nothing to filter events by, so no streams are subscribed
        // and this subscription never notifies the client.
        if (driverId == null)
            return;

        // Both streams use the driver id read above, and each handler is bound to the Request of
        // this subscription.
        subscriptions.Add(eventSource.EventsOf<DownloadProgramRecordModel>().WithDriverId(driverId).Subscribe(HandleDownloadProgram));
        subscriptions.Add(eventSource.EventsOf<ObjectChanged<NCProgramEventInfo>>().WithDriverId(driverId).Subscribe(HandleProgramChanged));
    }

    public override void Dispose()
    {
        foreach (var subscription in subscriptions)
        {
            subscription.Dispose();
        }
    }
}
