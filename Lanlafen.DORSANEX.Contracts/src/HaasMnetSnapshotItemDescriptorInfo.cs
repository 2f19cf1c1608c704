using System;
namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the HaasMnet driver instance.
  /// </summary>
  public class HaasMnetSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// A data item can be named, numbered or given as a variable, with a converter for the result.
    /// </summary>
    public string DataItemName { get; set; }

    public uint NumericDataItem { get; set; }

    public int Variable { get; set; }

    public SnapshotItemConverterType Converter { get; set; }

    #endregion
  }
}
