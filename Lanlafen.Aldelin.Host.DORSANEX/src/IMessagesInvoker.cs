namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Invoker. Event about changes of the messages
  /// </summary>
  public interface IMessagesInvoker
  {
    /// <summary>
    /// Delivers the full set of equipment messages after a change, passed as an array.
    /// </summary>
    public void OnMessagesChanged(long equipmentId, EquipmentMessageModel[] data);
  }
}
