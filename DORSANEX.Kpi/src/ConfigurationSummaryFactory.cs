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
    protected override Entities.Configuration ConstructEntity(ConfigurationSummary dto) => new(Session);

    /// <summary>
    /// A summary carries the name, start point, storage and running state; the counts follow from
    /// the configuration's sets.
    /// </summary>
    protected override void InternalUpdate(Entities.Configuration entity, ConfigurationSummary dto, bool isCreation)
    {
        entity.Name = dto.Name;
        entity.StartPoint = dto.StartPoint;
        entity.IsStopped = !dto.IsRunning;
        entity.Storage = Session.Query.All<Entities.Storage>().FirstOrDefault(s => s.Id == dto.StorageId);
    }
}
