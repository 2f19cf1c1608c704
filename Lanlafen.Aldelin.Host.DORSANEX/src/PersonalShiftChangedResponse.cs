/*
 * Payload that lists the work center ids affected by a personal shift change.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PersonalShiftChangedResponse
{
  public required IReadOnlyCollection<long> WorkCenterIds { get; set; }
}
