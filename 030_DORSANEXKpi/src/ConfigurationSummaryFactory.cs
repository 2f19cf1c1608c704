using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;

namespace DORSANEX.Kpi;

/// <summary>
/// Factory to create instances of <see cref="Entities.Configuration"/> from <see cref="Contracts.ConfigurationSummary"/>
/// </summary>
public class ConfigurationSummaryFactory(IDatabaseContext databaseContext)
    : EntityFactoryBase<Entities.Configuration, ConfigurationSummary>(databaseContext)
{
}
