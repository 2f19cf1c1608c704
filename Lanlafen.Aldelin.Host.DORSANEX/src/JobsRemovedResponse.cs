/*
 * Payload that lists the ids of the jobs removed in one notification.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobsRemovedResponse
{
  public required long[] JobIds { get; set; }
}
