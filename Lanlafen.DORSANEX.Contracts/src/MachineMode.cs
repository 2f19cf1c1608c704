/*
 * Machine operating modes; Undefined is zero and the other 23 members follow in sequence, so
 * inserting a member renumbers every member after it.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum MachineMode
{
  Undefined,

  Manual,

  MDI,

  Reference,

  Single,

  Automatic,

  Handle,

  Memory,

  Remote,

  Incremental,

  Jog,

  DryRun,

  MachineLock,

  TeachIn,

  Edit,

  TeachInJog,

  TeachInHandle,

  RefToZero,

  RefToPoint,

  SkipFrameAutomatic,

  RapidAutomatic,

  AutomaticWithM1,

  Diagnostic,

  Idle
}
