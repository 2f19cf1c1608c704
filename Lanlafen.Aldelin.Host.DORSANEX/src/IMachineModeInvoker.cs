/*
 * Callback that receives an equipment id and its new machine mode.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public interface IMachineModeInvoker
  {
    void OnMachineModeChanged(long equipmentId, Lanlafen.DORSANEX.Contracts.MachineMode data);
  }
}
