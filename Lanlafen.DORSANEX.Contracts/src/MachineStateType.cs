/*
 * Overall machine states; Undefined is the zero default.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum MachineStateType
{
  Undefined,
  Production,
  EmergencyStop,
  Adjustment,
  SwitchedOn,
  SwitchedOff,
  StopingDevice
}
