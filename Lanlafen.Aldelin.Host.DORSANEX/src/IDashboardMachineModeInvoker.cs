/*
 * Declares a callback that passes an equipment's machine mode to a client id.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDashboardMachineModeInvoker
    {
        void OnMachineModeChanged(string clientId, long equipmentId, MachineMode data);
    }
}
