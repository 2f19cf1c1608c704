namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Invoker. Event about change of an equipment maintenance
  /// </summary>
  public interface IMaintenanceInvoker
  {
    /// <summary>
    /// The flag carries the new maintenance state of the equipment after the change.
    /// </summary>
    void OnMaintenanceChanged(long equipmentId, bool maintenanceState);
  }
}
