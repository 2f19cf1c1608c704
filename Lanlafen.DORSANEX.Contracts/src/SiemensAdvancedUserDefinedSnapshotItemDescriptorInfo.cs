using System;
namespace Lanlafen.DORSANEX.Contracts
{  
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the SiemensAdvanced driver instance by user defined item.
  /// </summary>
  public class SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo : SiemensAdvancedSnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// User-defined item with an explicit value type, service and topic.
    /// </summary>
    public SnapshotItemValueType ValueType { get; set; }

    public string Service { get; set; }

    public string Topic { get; set; }

    #endregion
  }
}
