namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the SiemensOperate driver instance.
  /// </summary>
  public class SiemensOperateSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo
  {
    #region Properties

    /// <summary>
    /// Item identifier read from the Siemens Operate controller.
    /// </summary>
    public string Item { get; set; }

    #endregion
  }
}
