/*
 * Streams values of the requested indicator to the SignalR client. Subscribe takes
 * IndicatorValueInfo events from the general event source through EventsIncludingPreviousOf and
 * keeps only those whose IndicatorId matches the request. Handle then flattens each reading's
 * timestamp and value into a response.
 */
using DORSANEX.Core.Microservice.SignalR;
using DORSANEX.Adapter.Contracts;
using System.Reactive.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.Adapter;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class IndicatorValueInfoSubscription : SignalRSubscription<ISignalRClient, IndicatorValueChangedParams>
{
  private readonly IEventSource generalEventSource;
  private IDisposable subscription;

  private void Handle(IndicatorValueInfo indicatorValueInfo)
  {
    Client.IndicatorValueChanged(new IndicatorValueChangedResponse
    {
      Id = indicatorValueInfo.IndicatorId,
      Timestamp = indicatorValueInfo.Value.TimeStamp,
      Value = indicatorValueInfo.Value.Value
    });
  }

  public override void Subscribe()
  {
    // The Rx Where runs for each event before Handle, so events for other indicator ids are
    // dropped here and never reach the client.
    subscription = generalEventSource.EventsIncludingPreviousOf<IndicatorValueInfo>()
      .Where(x => x.IndicatorId == Request.IndicatorId).Subscribe(Handle);
  }

  public override void Dispose()
  {
    subscription?.Dispose();
  }

  public IndicatorValueInfoSubscription(IEventSource generalEventSource, ISignalRClient client,
    IndicatorValueChangedParams request)
    : base(client, request)
  {
    this.generalEventSource = generalEventSource;
  }
}
