using System;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Dataflow;

namespace DORSANEX.Kpi.Services;

/// <summary>
/// A connection to a <see cref="IStorageType"/>. Can be resolved by <see cref="IStorageType.TryConnectTo"/>.
/// </summary>
public interface IStorageConnection
{
    /// <summary>
    /// Storage type this connection belongs to.
    /// </summary>
    IStorageType GetStorageType();
    
    /// <summary>
    /// Service instance is obtained through the supplied service provider.
    /// </summary>
    IValueIntervalsService GetValueIntervalService(IServiceProvider serviceProvider);

    /// <summary>
    /// Calculation source settings for one configuration; cancellation ends the source.
    /// </summary>
    DataSourceBlockFabricProps CreateDataSourceProps(KpiConfiguration config, KpiConfigurationIdentityMapper mapper, CancellationToken cancellationToken);

    /// <summary>
    /// Only <see cref="StorageOperationType"/> supported by this storage should be used.
    /// </summary>
    Task RunStorageOperationAsync(StorageOperationRunProperties properties);
}
