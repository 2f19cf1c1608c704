/*
 * Status snapshot for one driver: whether the machine is down or in a dirty state, plus the times
 * of its last good response and its last failed response.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;

public class DriverStatusInfo
{
  public Guid DriverIdentifier { get; set; }
  public bool IsMachineDown { get; set; }
  public bool IsMachineDirtyState { get; set; }
  public DateTime MachineGoodResponseTimeStamp { get; set; }
  public DateTime MachineFailedResponseTimeStamp { get; set; }
}
