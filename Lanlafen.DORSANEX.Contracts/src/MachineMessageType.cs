/*
 * Categories of machine messages; Undefined is the zero default.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum MachineMessageType
{
  Undefined,

  Error,

  Accident,

  Warning,

  Info,

  Alarm
}
