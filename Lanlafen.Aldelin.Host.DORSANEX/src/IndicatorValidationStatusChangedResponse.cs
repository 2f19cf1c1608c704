/*
 * Payload sent to the client when an indicator's validation status changes. It carries the new
 * ThresholdItem.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationStatusChangedResponse
{
  public required long IndicatorId { get; set; }

  public ThresholdItem Threshold { get; set; }
}
