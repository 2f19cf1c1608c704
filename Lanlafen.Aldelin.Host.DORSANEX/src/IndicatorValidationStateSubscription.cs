/*
 * Relays validation on/off changes to the SignalR client, but only for the indicator named in the
 * request. Subscribe gives the notifier a filter on IndicatorId and a callback that copies the id
 * and the Enabled flag into a response. Dispose drops the registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.Host.IndicatorValidation;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class IndicatorValidationStateSubscription : SignalRSubscription<ISignalRClient,
  IndicatorValidationStateChangedParams>
{
  private IDisposable subscription;
  private readonly IndicatorValidationStateNotifier indicatorValidationStateNotifier;
  private readonly ILogger<IndicatorValidationStateSubscription> logger;

  public override void Subscribe()
  {
    // The first lambda filters, so only notifications whose IndicatorId equals Request.IndicatorId
    // reach the callback. For example, a request for id 42 ignores changes to id 7.
    subscription = indicatorValidationStateNotifier.Subscribe(
      dto => dto.IndicatorId == Request.IndicatorId,
      dto =>
      {
        try
        {
          Client.IndicatorValidationStateChanged(new IndicatorValidationStateChangedResponse
          {
            IndicatorId = dto.IndicatorId,
            Enabled = dto.Enabled
          });
        }
        catch (Exception e)
        {
          // A failing client call is logged and swallowed here, so the exception does not leave
          // the callback.
          logger.LogError(e, "Error");
        }
      });
  }

  public override void Dispose()
  {
    subscription?.Dispose();
  }

  public IndicatorValidationStateSubscription(IndicatorValidationStateNotifier indicatorValidationStateNotifier,
    ILogger<IndicatorValidationStateSubscription> logger, ISignalRClient client,
    IndicatorValidationStateChangedParams request)
    : base(client, request)
  {
    this.indicatorValidationStateNotifier = indicatorValidationStateNotifier;
    this.logger = logger;
  }
}
