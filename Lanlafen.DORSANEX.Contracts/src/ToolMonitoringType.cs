/*
 * Flags for tool monitoring that combine bitwise, for example ToolLife | EdgeWearLimit = 5.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;
  
[Flags]
public enum ToolMonitoringType
{
  Disabled = 0,

  ToolLife = 1 << 0,

  NoOfWorkpieces = 1 << 1,

  EdgeWearLimit = 1 << 2,

  TotalOffsetWearLimit = 1 << 3
}
