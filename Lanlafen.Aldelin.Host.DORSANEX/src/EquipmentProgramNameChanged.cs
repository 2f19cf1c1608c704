/*
 * Defines the message that carries a program name for one equipment, and subscription parameters
 * keyed by equipment id. Two parameter objects are equal exactly when their EquipmentId values
 * match, and the hash is that id's hash.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentProgramNameChangedResponse
{
    public long EquipmentId { get; set; }
    public required string ProgramName { get; set; }
}

public class EquipmentProgramNameChangedParams : SignalRSubscriptionParams
{
    public long EquipmentId { get; set; }

    public override bool Equals(object obj)
    {
        return obj is EquipmentProgramNameChangedParams param
            && param.EquipmentId == EquipmentId;
    }

    public override int GetHashCode()
    {
        return EquipmentId.GetHashCode();
    }
}
