/*
 * Groups a read repository of configurations and a read repository of storage operations into one
 * immutable record, so they travel as a single dependency.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.InfluxStorage;
using DORSANEX.Kpi.Runtime;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi.Services;

public record StorageOperationServiceDependencies(
	IReadRepository<Contracts.Configuration> ConfigurationRepository,
	IReadRepository<StorageOperation> OperationsRepository);
