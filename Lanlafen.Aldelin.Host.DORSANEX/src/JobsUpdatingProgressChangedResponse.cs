/*
 * Payload that reports whether a jobs update is running and its current progress value.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobsUpdatingProgressChangedResponse
{
  public bool IsUpdating { get; set; }

  public int Progress { get; set; }
}
