/*
 * Groups the configuration read repository and the storage operation repository. This lets the
 * configuration event handler resolve both together inside one execution scope.
 */
namespace DORSANEX.Kpi.EventHandlers
{
  using Core.DO.Repository;
  using Contracts;

  public class ConfigurationEventsHandlerRepositories
  {
    public IReadRepository<Configuration> ConfigurationRepository { get; }

    public IRepositoryBase<StorageOperation, StorageOperation> StorageOperationRepository { get; }

    public ConfigurationEventsHandlerRepositories(IReadRepository<Configuration> configurationRepository, IRepositoryBase<StorageOperation, StorageOperation> storageOperationRepository)
    {
      this.ConfigurationRepository = configurationRepository;
      this.StorageOperationRepository = storageOperationRepository;
    }
  }
}
