/*
 * Snapshot categories for a virtual driver; Undefinded, spelled as it stands, is the zero default.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum VirtualDriverSnapshotType
{
  Undefinded,
  Main,
  ProcessingProgram,
  Spindel,
  Axis,
  Message,
  MachineStatistics,
  Magazine
}
