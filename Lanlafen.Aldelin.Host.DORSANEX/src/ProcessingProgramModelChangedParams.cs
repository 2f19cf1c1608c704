/*
 * A key made of equipment and channel. Two instances are equal only when the base class equality
 * holds and both EquipmentId and Channel match. The hash combines those two values.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProcessingProgramModelChangedParams : SignalRSubscriptionParams
{
  public long EquipmentId { get; set; }

  public long Channel { get; set; }

  public override bool Equals(object obj)
  {
    return obj is ProcessingProgramModelChangedParams processingProgramModelChangedParams
           && base.Equals(obj)
           && EquipmentId == processingProgramModelChangedParams.EquipmentId
           && Channel == processingProgramModelChangedParams.Channel;
  }

  public override int GetHashCode()
  {
    // The hash leaves out whatever base.Equals compares. Equal instances still hash alike, because
    // equality requires matching EquipmentId and Channel.
    return HashCode.Combine(EquipmentId, Channel);
  }
}
