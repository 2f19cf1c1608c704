/*
 * Passes each incoming event to the indicator subscription service and returns that service's
 * task, so the pipeline awaits the indicator update. A null event throws ArgumentNullException
 * before the service is called.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.Pipeline.Messages;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers;

public class SaveEventToIndicators : IMessageHandler<EventInfo>
{
    private readonly IndicatorSubscriptionService subscriptionService;
    public Task HandleAsync(EventInfo eventInfo)
    {
        ArgumentNullException.ThrowIfNull(eventInfo, nameof(eventInfo));
        return subscriptionService.HandleAsync(eventInfo);
    }

    public SaveEventToIndicators(IndicatorSubscriptionService subscriptionService)
    {
        this.subscriptionService = subscriptionService;
    }
}
