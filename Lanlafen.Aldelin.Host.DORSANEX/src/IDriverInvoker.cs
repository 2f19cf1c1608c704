/*
 * Declares a callback that passes an equipment's changed driver configuration.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDriverInvoker
    {
        void OnDriverChanged(long equipmentId, DriverConfigurationInfo data);
    }
}
