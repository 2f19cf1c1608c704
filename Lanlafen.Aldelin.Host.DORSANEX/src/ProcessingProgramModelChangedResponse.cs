/*
 * Payload that carries a processing program model together with the id of the equipment it belongs
 * to.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProcessingProgramModelChangedResponse
{
  public long EquipmentId { get; set; }

  public required ProcessingProgramModel ProcessingProgramModel { get; set; }
}
