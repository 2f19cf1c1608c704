using System;

namespace Lanlafen.DORSANEX.Contracts;

[Flags]
public enum ToolState
{
  /// <summary>
  /// Undefined is implicitly 0, so it means no flag is set. It cannot be tested with HasFlag, which
  /// is always true for 0.
  /// </summary>
  Undefined,
  ActiveTool = 1 << 0,

  Enabled = 1 << 1,

  /// <summary>
  /// Enabled and Disabled are separate bits, so both or neither can be set at the same time.
  /// </summary>
  Disabled = 1 << 2,

  Measured = 1 << 3,

  PreWarningLimitReached = 1 << 4,

  ToolBeingChanged = 1 << 5,

  FixedLocationCoded = 1 << 6,

  /// <summary>
  /// If the tool is chosen to be exchanged by the tool management, it has to be inactive for a while.
  /// If the tool was used in the meantime, the tool waits after the stop and becomes afterwards active before exchanging. 
  /// </summary>
  ToolWasInUse = 1 << 7
}
