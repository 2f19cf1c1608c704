/*
 * Configures a virtual driver snapshot whose item list is fixed by its snapshot type rather than
 * stored. GetItems maps each VirtualDriverSnapshotType to a built-in list of item names. Items
 * always recomputes from SnapshotType and ignores anything assigned to it.
 */
using System;
using System.Linq;

namespace Lanlafen.DORSANEX.Contracts
{
  public class VirtualSnapshotConfigurationInfo : SnapshotConfigurationBaseInfo, IHasSnapshotItemDescriptorsInfo
  {
    /// <summary>
    /// Stored as an int, unlike the TimeSpan read periods of the other snapshot configurations; its
    /// unit is not fixed here.
    /// </summary>
    public int ReadPeriod { get; set; }

    public VirtualDriverSnapshotType SnapshotType { get; set; }

    /// <summary>
    /// Names come from nameof on properties of the matching snapshot classes, so renaming such a
    /// property renames the item. The counts are Main 7, Message 1, ProcessingProgram 3, Spindel 7,
    /// Axis 2 and MachineStatistics 4. Magazine projects over a 10-slot array using only the index,
    /// giving P0 through P9. Any other value yields an empty array, and every call builds new
    /// arrays.
    /// </summary>
    public static SnapshotItemDescriptorInfo[] GetItems(VirtualDriverSnapshotType snapshotType) =>
      snapshotType switch {
        VirtualDriverSnapshotType.Main => new [] {
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMainSnapshot.Mode) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMainSnapshot.State) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMainSnapshot.Feedrate) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMainSnapshot.FeedrateOverride) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMainSnapshot.RapidTraverseOverride) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMainSnapshot.ToolNumber) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMainSnapshot.ToolIdent) },
        },
        VirtualDriverSnapshotType.Magazine => new SnapshotItemDescriptorInfo[10]
          .Select((info, i) => new SnapshotItemDescriptorInfo { Name = $"P{i}" })
          .ToArray(),
        VirtualDriverSnapshotType.Message => new [] {
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMessageSnapshot.Message) },
        },
        VirtualDriverSnapshotType.ProcessingProgram => new [] {
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverProcessingProgramSnapshot.ProgramName) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverProcessingProgramSnapshot.ProgramState) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverProcessingProgramSnapshot.SubProgramName) },
        },
        VirtualDriverSnapshotType.Spindel => new [] {
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverSpindelSnapshot.SpindelLoad) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverSpindelSnapshot.SpindelHighLoad) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverSpindelSnapshot.SpindelSpeed) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverSpindelSnapshot.SpindelOverride) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverSpindelSnapshot.Gear) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverSpindelSnapshot.MotorSpeed) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverSpindelSnapshot.MotorTemperature) },
        },
        VirtualDriverSnapshotType.Axis => new [] {
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverAxisSnapshot.AxisLoad) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverAxisSnapshot.AxisHighLoad) },
        },
        VirtualDriverSnapshotType.MachineStatistics => new [] {
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMachineStatisticsSnapshot.TotalNumberOfMachinedParts) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMachineStatisticsSnapshot.PowerOnPeriod) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMachineStatisticsSnapshot.AutomaticOperationTime) },
          new SnapshotItemDescriptorInfo { Name = nameof(VirtualDriverMachineStatisticsSnapshot.CuttingTime) },
        },
        _ => Array.Empty<SnapshotItemDescriptorInfo>()
      };
    /// <summary>
    /// The getter rebuilds the list from SnapshotType on every read, so edits to the returned array
    /// are lost. The setter discards its value, so assigning Items or deserializing it has no
    /// effect.
    /// </summary>
    public SnapshotItemDescriptorInfo[] Items { get => GetItems(SnapshotType); set { } }
  }
}
