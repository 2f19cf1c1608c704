/*
 * Program states with explicit values that have gaps (0, 2, 3, 6, 7, 8).
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum MachineProgramStatus
{
  Undefined,

  Complete = 2,

  Cancel = 3,

  Running = 6,

  Idle = 7,

  Waiting = 8
}
