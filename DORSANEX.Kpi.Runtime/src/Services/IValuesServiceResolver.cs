/*
 * Gets an interval service by value description id or by configuration id, using the given service
 * provider. It also builds data-source properties for a KPI configuration from an identity mapper
 * and a cancellation token.
 */
using System;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Dataflow;

namespace DORSANEX.Kpi.Services;

public interface IValuesServiceResolver
{
    IValueIntervalsService GetValueServiceForDescription(IServiceProvider serviceProvider, long descriptionId);

    IValueIntervalsService GetValueServiceForConfig(IServiceProvider serviceProvider, long configId);

    /// <summary>
    /// Returns factory for calculation source
    /// </summary>
    DataSourceBlockFabricProps CreateDataSourceProps(KpiConfiguration config, KpiConfigurationIdentityMapper mapper, System.Threading.CancellationToken cancellationToken);
}
