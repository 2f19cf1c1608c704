/*
 * Contract for managing running configurations. Adding can resume a paused one, removing can pause
 * instead of stopping, and a registered callback receives the id of each configuration that stops.
 */
using DORSANEX.Kpi.Contracts;
using System;
using System.Threading.Tasks;

namespace DORSANEX.Kpi.Services
{
    public interface IConfigurationExecutionService
    {
        Task AddConfigurationAsync(Contracts.Configuration configuration, bool resumePaused = false);

        Task RemoveConfigurationAsync(long configurationId, bool pause = false);

        Task UpdateConfigurationAsync(Contracts.Configuration configuration);

        void SetOnConfigurationStop(Action<long> action);
    }
}
