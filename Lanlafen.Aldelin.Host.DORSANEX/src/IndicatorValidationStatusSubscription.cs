/*
 * Relays validation status changes for one requested indicator to the SignalR client. The notifier
 * receives a filter, which compares each notification's IndicatorId with Request.IndicatorId, and
 * a callback, which copies the id and threshold into a response. Dispose ends the registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.Host.IndicatorValidation;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class IndicatorValidationStatusSubscription : SignalRSubscription<ISignalRClient, IndicatorValidationStatusChangedParams>
{
  private IDisposable subscription;
  private readonly IndicatorValidationStatusNotifier indicatorValidationStatusNotifier;
  private readonly ILogger<IndicatorValidationStatusSubscription> logger;

  public override void Subscribe()
  {
    // The predicate runs before the handler, so a request for id 3 never receives changes to id 4.
    subscription = indicatorValidationStatusNotifier.Subscribe(
      dto => dto.IndicatorId == Request.IndicatorId,
      dto =>
      {
        try
        {
          Client.IndicatorValidationStatusChanged(new IndicatorValidationStatusChangedResponse
          {
            IndicatorId = dto.IndicatorId,
            Threshold = dto.Threshold
          });
        }
        catch (Exception e)
        {
          // Exceptions from the client call are logged and not rethrown, so they stay inside this
          // callback.
          logger.LogError(e, "Error");
        }
      });
  }

  public override void Dispose()
  {
    subscription?.Dispose();
  }

  public IndicatorValidationStatusSubscription(IndicatorValidationStatusNotifier indicatorValidationStatusNotifier,
    ILogger<IndicatorValidationStatusSubscription> logger, ISignalRClient client,
    IndicatorValidationStatusChangedParams request) : base(client, request)
  {
    this.indicatorValidationStatusNotifier = indicatorValidationStatusNotifier;
    this.logger = logger;
  }
}
