using System;
namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the HaasNextGeneration driver instance.
  /// </summary>
  public class HaasNextGenerationSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// Serial command and parameter sent for the item, with a converter for the reply.
    /// </summary>
    public string Command { get; set; }

    public string Parameter { get; set; }

    public SnapshotItemConverterType Converter { get; set; }

    #endregion
  }
}
