/*
 * Provides a memory storage kind that keeps nothing: history requests complete with empty frames,
 * stores finish at once and background work reports no work done. One instance serves as storage
 * type, connection and background work state, and each factory method returns it.
 */
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Dataflow;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using DORSANEX.Kpi.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Kpi.Services
{
    public class MemoryStorageType : IStorageType, IStorageConnection, IStorageBackgroundWorkState
    {
        public int Priority => 500;

        public DataSourceBlockFabricProps CreateDataSourceProps(Configuration.KpiConfiguration config, Configuration.KpiConfigurationIdentityMapper mapper, CancellationToken cancellationToken)
            => new()
            {
                CreateBasicValueRequestHistoryHandler = new RequestHandlerFabric<Configuration.BasicValueConfiguration>((_, _) => (_, _, cb) => cb.Completed(IntervalDataFrame.Empty)),
                CreateDerivedValueRequestHistoryHandler = new RequestHandlerFabric<Configuration.DerivedValueConfiguration>((_, _) => (_, _, cb) => cb.Completed(IntervalDataFrame.Empty)),
                CreateBasicValueStoreHandler = new StoreHandlerFabric<Configuration.BasicValueConfiguration>((_, _) => (_) => Task.CompletedTask),
                CreateDerivedValueStoreHandler = new StoreHandlerFabric<Configuration.DerivedValueConfiguration>((_, _) => (_) => Task.CompletedTask),
            };

        public IStorageType GetStorageType() => this;


        /// <summary>
        /// Each call returns a new MemoryValuesService, which answers every query with no data.
        /// </summary>
        public IValueIntervalsService GetValueIntervalService(IServiceProvider serviceProvider)
            => new MemoryValuesService();


        /// <summary>
        /// Accepts only connections whose type is memory; null tells the caller this type does not
        /// handle the connection.
        /// </summary>
        public IStorageConnection TryConnectTo(ConnectionProperties connection)
            => connection.HasConnectionType("memory") ? this : null;


        public IStorageBackgroundWorkState CreateBackgroundWorkState(long storageId, ConnectionProperties connection)
            => this;

        /// <summary>
        /// Always reports 0.0 work done, whatever relative amount is asked for.
        /// </summary>
        public Task<double> RunBackgroundTasksAsync(double relativeWorkAmount, CancellationToken cancellationToken)
            => Task.FromResult(0.0);


        public Task RunStorageOperationAsync(StorageOperationRunProperties runProperties)
        => Task.CompletedTask;

    }
}
