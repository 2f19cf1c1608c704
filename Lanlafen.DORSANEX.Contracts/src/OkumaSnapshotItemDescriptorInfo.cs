namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents an item descriptor definition for a snapshot of items managed by the Okuma driver instance.
  /// </summary>
  public class OkumaSnapshotItemDescriptorInfo : SnapshotItemDescriptorInfo, IHasDependentArgumentsInfo
  {
    #region Properties

    /// <summary>
    /// Function called for the item; its dependent arguments supply the values for the call.
    /// </summary>
    public string FunctionName { get; set; }

    public DependentArgumentConfigurationInfo[] DependentArguments { get; set; }

    #endregion
  }
}
