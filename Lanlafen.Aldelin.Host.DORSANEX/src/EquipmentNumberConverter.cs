namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Turns a driver device identifier into the device number the templates and snapshots use.
  /// </summary>
  public static class EquipmentNumberConverter
  {
    /// <summary>
    /// A device's identifier in the driver tree is its number: the virtual driver template names the
    /// channel snapshots by it ("channel/{Identifier}") and indicators match devices by it.
    /// </summary>
    public static int GetEquipmentNumber(int identifier)
    {
      return identifier;
    }
  }
}
