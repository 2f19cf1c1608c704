/*
 * Payload sent to the client when an indicator's validation is switched on or off.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationStateChangedResponse
{
  public required long IndicatorId { get; set; }

  public bool Enabled { get; set; }
}
