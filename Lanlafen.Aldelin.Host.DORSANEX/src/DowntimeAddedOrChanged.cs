/*
 * Defines the message that names a work center whose downtime was added or changed. It also
 * defines subscription parameters keyed by an optional work center id, which are equal when the
 * ids match, including when both are null.
 */
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DowntimeAddedOrChangedResponse
{
    public long WorkCenterId { get; set; }
}

public class DowntimeAddedOrChangedParams : SignalRSubscriptionParams
{
    public long? WorkCenterId { get; set; }

    public override bool Equals(object obj)
    {
        return obj is DowntimeAddedOrChangedParams param
            && param.WorkCenterId == WorkCenterId;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(WorkCenterId);
    }
}
