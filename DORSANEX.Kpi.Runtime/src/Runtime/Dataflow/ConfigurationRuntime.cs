/*
 * Keeps one running data-source fabric per equipment id for a single KPI configuration. Each
 * public method hands its private Unsafe counterpart to ExecuteSafeAsync on a SemaphoreSlim with
 * one slot. The Unsafe methods read and change the id-to-fabric dictionary with no locking of
 * their own. Adding compiles the configuration into a new fabric, registers it, and runs it from
 * the configuration's starting point with no end time. Deleting stops the fabric and then drops it
 * from the map. Adjust reconciles the running ids with a requested list, and Terminate deletes
 * every id.
 */
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Util;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Kpi.Runtime.Compilation;
using Microsoft.Extensions.Logging.Abstractions;

namespace DORSANEX.Kpi.Runtime.Dataflow
{
    public class ConfigurationRuntime
    {
        public ILoggerFactory LoggerFactory { get; set; } = NullLoggerFactory.Instance;
        public KpiConfiguration Configuration { get; }

        public ConfigurationRuntime(KpiConfiguration configuration, IApiSource apiSource, Func<CancellationToken, DataSourceBlockFabricProps> storagePropsFabric)
        {
            Configuration = configuration;
            // Wrapped once here, so every task the fabrics add through this source carries the
            // configuration's delay rule.
            this.apiSource = apiSource.BindToConfiguration(configuration);
            this.storagePropsFabric = storagePropsFabric;
        }

        /// <summary>
        /// Adds new equipment to runtime.
        /// </summary>
        public Task<bool[]> AddEquipmentAsync(long id)
        {
            return semaphore.ExecuteSafeAsync(() =>
            {
                return AddEquipmentUnsafeAsync(id);
            });
        }

        public Task DeleteEquipmentAsync(long id)
        {
            return semaphore.ExecuteSafeAsync(() =>
            {
                return DeleteEquipmentUnsafeAsync(id);
            });
        }

        public Task AdjustEquipmentAsync(IEnumerable<long> equipment)
        {
            return semaphore.ExecuteSafeAsync(() =>
            {
                return AdjustEquipmentUnsafeAsync(equipment);
            });
        }

        public Task TerminateAsync()
        {
            return semaphore.ExecuteSafeAsync(() =>
            {
                return TerminateUnsafeAsync();
            });
        }

        #region Private

        private readonly IApiSource apiSource;
        /// <summary>
        /// One slot, shared by all four public methods.
        /// </summary>
        private readonly SemaphoreSlim semaphore = new(1, 1);

        /// <summary>
        /// An entry is removed only after its fabric's StopAsync has finished.
        /// </summary>
        private readonly Dictionary<long, DataSourceBlockFabric> equipmentToFabricMap = new();

        /// <summary>
        /// Called once per added equipment with the token of a new CancellationTokenSource, so each
        /// fabric's storage props are tied to its own cancellation.
        /// </summary>
        private readonly Func<CancellationToken, DataSourceBlockFabricProps> storagePropsFabric;

        private Task<bool[]> AddEquipmentUnsafeAsync(long id)
        {
            Logger.LogInformation("Adding equipment {id}.", id);

            if (equipmentToFabricMap.ContainsKey(id))
            {
                // A second add for a running id becomes delete-then-add. The continuation runs
                // however the delete ended, and Unwrap flattens the nested task so the caller
                // awaits the new add's bool[] result.
                return DeleteEquipmentUnsafeAsync(id).ContinueWith(_ => AddEquipmentUnsafeAsync(id)).Unwrap();
            }

            var flowCompiler = new Compiler<DataSourceBlock, DataSourceTransformationBase>(new DefinitionParser(), id);
            var storageOperationsCts = new CancellationTokenSource();
            var fabric = new DataSourceBlockFabric(apiSource, id, storagePropsFabric(storageOperationsCts.Token), storageOperationsCts)
            { LoggerFactory = LoggerFactory, Tag = this.Configuration.Name};
            // A previous fabric for this id has already been stopped and removed above.
            equipmentToFabricMap[id] = fabric; //First assignment, so in case of exceptions, fabric would be disposed on Terminate.

            try
            {
                flowCompiler.Compile(this.Configuration, fabric);

                // DateTimeOffset.MaxValue as the end makes the run open-ended, and its bool[]
                // result goes straight back to the caller.
                return fabric.RunDefaultAsync(this.Configuration.StartingPoint, DateTimeOffset.MaxValue);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error adding equipment {id} to configuration {configuration}. {message}", id, this.Configuration.Name, e.Message);
                // A compile or start failure is logged and reported as an empty array rather than
                // a faulted task.
                return Task.FromResult(Array.Empty<bool>());
            }
        }

        private async Task DeleteEquipmentUnsafeAsync(long id)
        {
            Logger.LogInformation("Deleting equipment {id}", id);

            // Deleting an id that is not running only logs a warning and completes normally.
            if (!equipmentToFabricMap.TryGetValue(id, out var fabric))
            {
                Logger.LogWarning("Equipment {id} is not running.", id);
                return;
            }

            // first stop reading, then stop storage operations.
            await fabric.StopAsync().ContinueWith((t) =>
            {
                // A ContinueWith with no options runs on any outcome, so the entry is removed even
                // if StopAsync faulted or was cancelled.
                equipmentToFabricMap.Remove(id);
                Logger.LogInformation("Equipment {id} storage operations are completed", id);
            });
        }

        private async Task AdjustEquipmentUnsafeAsync(IEnumerable<long> equipment)
        {
            // Ids running but not requested. ToArray takes a snapshot because the deletes below
            // remove keys from the dictionary.
            var extraEquipment = equipmentToFabricMap.Keys.Except(equipment).ToArray();
            Logger.LogInformation("Removing equipment [{ids}].", extraEquipment);

            foreach (var eq in extraEquipment)
            {
                await DeleteEquipmentUnsafeAsync(eq);
            }

            // Computed after the deletes, and Except also drops duplicate requested ids. Example:
            // running {1, 2} and requested {2, 3} delete 1, add 3 and leave 2 untouched.
            var missingEquipment = equipment.Except(equipmentToFabricMap.Keys).ToArray();
            Logger.LogInformation("Adding equipment [{ids}].", missingEquipment);

            foreach (var eq in missingEquipment)
            {
                // The per-equipment bool[] results are discarded here.
                await AddEquipmentUnsafeAsync(eq);
            }

        }

        private async Task TerminateUnsafeAsync()
        {
            Logger.LogInformation("Terminating runtime.");

            foreach (var id in equipmentToFabricMap.Keys.ToArray()) // Copy to leave dictionary intact when iterators are pausing.
            {
                await DeleteEquipmentUnsafeAsync(id);
            }
        }

        /// <summary>
        /// A new logger is created from the current LoggerFactory on each access, falling back to a
        /// null logger when the factory is null.
        /// </summary>
        private ILogger Logger => LoggerFactory?.CreateLogger<ConfigurationRuntime>() ?? NullLogger<ConfigurationRuntime>.Instance;

        #endregion
    }
}
