/*
 * Keeps indicator subscriptions in step with the entity lifecycle. It subscribes when an Indicator
 * is initialized and unsubscribes when one is being removed.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorSubscriptionServiceWatcher(
    IndicatorSubscriptionService indicatorSubscriptionService,
    IIndicatorDataService indicatorDataService) : IRemovingWatcher<Indicator>, IInitializeWatcher<Indicator>
{
    public void OnEntityRemoving(Indicator entity)
    {
        indicatorSubscriptionService.Unsubscribe(new IndicatorSimpleModel(entity));
    }

    public void OnEntityInitialized(Indicator entity)
    {
        // Subscribing uses the model fetched by id from the data service. Unsubscribing builds the
        // model straight from the entity.
        IndicatorSimpleModel indicatorSimpleModel = indicatorDataService.Get(entity.Id);
        indicatorSubscriptionService.Subscribe(indicatorSimpleModel);
    }
}
