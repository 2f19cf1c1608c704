/*
 * Payload that describes a changed job: its id, its version and the equipment it is assigned to,
 * if any.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobChangedResponse
{
  public long Id { get; set; }

  public int VersionId { get; set; }

  public long? WorkCenterId { get; set; }
}
