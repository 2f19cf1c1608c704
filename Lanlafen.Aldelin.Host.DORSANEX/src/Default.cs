namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Shared defaults of new entities.
  /// </summary>
  public static class Default
  {
    /// <summary>
    /// New equipment counts its output by the norm.
    /// </summary>
    public static ReleaseCountingType EquipmentReleaseCountingType => ReleaseCountingType.ByNorm;
  }
}
