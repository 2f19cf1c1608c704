/*
 * Finds the storage behind a value description or a configuration and returns services from that
 * storage. Each public method reads a connection string through a scoped database context, passes
 * it to StorageTypeResolver.SelectStorageForConnection and asks the chosen connection for a
 * value-interval service or data-source properties. Descriptions reach their storage through their
 * owning configuration. Nothing is cached, so every call queries the database again and selects
 * the storage again.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime.Dataflow;
using System;
using System.Threading;

namespace DORSANEX.Kpi.Services
{
    public class ValuesServiceResolver : IValuesServiceResolver
    {
        private readonly StorageTypeResolver storageTypeResolver;
        private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;

        private string GetConnectionString(long descriptionId)
        {
            // The callback passes its result out through this captured local.
            string connectionString = null;
            dbContextExecutor.Execute(dbContext =>
            {
                var storageParentedDescription = dbContext.Session.Query
                    .Single<Entities.ValueDescription>(descriptionId);
                // A configuration without a storage gives a null connection string, which is
                // handed on unchanged to storage selection.
                connectionString = storageParentedDescription.OwnedConfiguration.Storage?.ConnectionString;
            });
            return connectionString;
        }

        private string GetConnectionStringForConfig(long configId)
        {
            string connectionString = null;
            dbContextExecutor.Execute(dbContext =>
            {
                var configuration = dbContext.Session.Query.Single<Entities.Configuration>(configId);
                // Null when the configuration has no storage, as with descriptions.
                connectionString = configuration.Storage?.ConnectionString;
            });
            return connectionString;
        }

        public IValueIntervalsService GetValueServiceForDescription(IServiceProvider serviceProvider, long descriptionId)
        {
            string connection = GetConnectionString(descriptionId);
            var storageType = storageTypeResolver.SelectStorageForConnection(connection);
            // The service is built with the caller's service provider, not one held by this
            // resolver.
            var valueService = storageType.GetValueIntervalService(serviceProvider);
            return valueService;
        }

        public IValueIntervalsService GetValueServiceForConfig(IServiceProvider serviceProvider, long configId)
        {
            string connection = GetConnectionStringForConfig(configId);
            var storageType = storageTypeResolver.SelectStorageForConnection(connection);
            var valueService = storageType.GetValueIntervalService(serviceProvider);
            return valueService;
        }

        public DataSourceBlockFabricProps CreateDataSourceProps(KpiConfiguration config, KpiConfigurationIdentityMapper mapper, CancellationToken cancellationToken)
        {
            // The storage is found from the mapper's configuration identity, not from the config
            // argument.
            string connection = GetConnectionStringForConfig(mapper.ConfigurationIdentity);
            var storageType = storageTypeResolver.SelectStorageForConnection(connection);
            var dataSourceProps = storageType.CreateDataSourceProps(config, mapper, cancellationToken);
            return dataSourceProps;
        }

        public ValuesServiceResolver(StorageTypeResolver storageTypeResolver, IInScopeExecutor<IDatabaseContext> dbContextExecutor)
        {
            this.storageTypeResolver = storageTypeResolver;
            this.dbContextExecutor = dbContextExecutor;
        }
    }
}
