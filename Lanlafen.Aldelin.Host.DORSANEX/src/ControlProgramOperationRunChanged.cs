/*
 * Defines the message sent to SignalR clients when the control program state of one technology
 * operation run changes, and the subscription parameters keyed by that run's id. Two parameter
 * objects are equal exactly when their TechnologyOperationRunId values match, and the hash is
 * built from that id alone.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramOperationRunChangedResponse
{
    public required ControlProgramOperationRunDto.VersionInfo Version { get; set; }

    public string ControlProgramNameOnWorkCenter { get; set; }

    public long? DownloadProgramRecordId { get; set; }

    public ControlProgramCompareResult ControlProgramCompareResult { get; set; }
}

public class ControlProgramOperationRunChangedParams : SignalRSubscriptionParams
{
    public long TechnologyOperationRunId { get; set; }

    public override bool Equals(object obj)
    {
        return obj is ControlProgramOperationRunChangedParams param
            && param.TechnologyOperationRunId == TechnologyOperationRunId;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(TechnologyOperationRunId);
    }
}
