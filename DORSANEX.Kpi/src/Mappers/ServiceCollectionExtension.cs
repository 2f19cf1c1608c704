/*
 * Registers the KPI domain with the dependency injection container. Each chained AddEntity call
 * ties one entity type to its contract types, factory and mapper.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Kpi.Mappers;

public static class ServiceCollectionExtension
{
  /// <summary>
  /// Extension method on IServiceCollection, so callers can chain it into their own service setup.
  /// </summary>
  public static IServiceCollection AddKpiDomain(this IServiceCollection services)
  {
    // Each call passes the entity, the contract type twice (the same type in every call here),
    // then the factory and mapper. Configuration and ValueDescription are each registered twice,
    // with a full and a reduced contract, so one entity can serve several contract shapes.
    services
      .AddEntity<Entities.Configuration, Contracts.Configuration, Contracts.Configuration, ConfigurationFactory, ConfigurationMapper>()
      .AddEntity<Entities.Configuration, ConfigurationSummary, ConfigurationSummary, ConfigurationSummaryFactory,
        ConfigurationSummaryMapper>()
      .AddEntity<Entities.Storage, Contracts.Storage, Contracts.Storage, StorageFactory, StorageMapper>()
      .AddEntity<Entities.StorageOperation, Contracts.StorageOperation, Contracts.StorageOperation, StorageOperationFactory, StorageOperationMapper>()
      .AddEntity<Entities.ValueDescription, Contracts.ValueDescription, Contracts.ValueDescription, ValueDescriptionFactory, ValueDescriptionMapper>()
      .AddEntity<Entities.ValueDescription, BasicValueDescription, BasicValueDescription, BasicValueDescriptionFactory,
        BasicValueDescriptionMapper>()
      .AddEntity<DerivedValue, Contracts.Value, Contracts.Value, DerivedValueFactory, DerivedValueMapper>()
      .AddEntity<Entities.Interval, Contracts.Interval, Contracts.Interval, IntervalFactory, IntervalMapper>()
      .AddEntity<Entities.ValueMetadata, Contracts.ValueMetadata, Contracts.ValueMetadata, ValueMetadataFactory, ValueMetadataMapper>()
      .AddEntity<EquipmentInfo, IdContainer, IdContainer, EquipmentInfoFactory, EquipmentInfoMapper>()
      ;
    // Returns the same collection that was passed in, so callers can keep chaining registrations.
    return services;
  }
}
