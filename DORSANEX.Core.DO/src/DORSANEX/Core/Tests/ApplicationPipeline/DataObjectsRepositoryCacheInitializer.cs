using DORSANEX.Core.Repository;

namespace DORSANEX.Core.Tests.ApplicationPipeline
{
    /// <summary>
    /// Loads the entities of type T with the given ids through the scope's repository, so the
    /// command handlers that follow find them already in the session.
    /// </summary>
    public sealed class DataObjectsRepositoryCacheInitializer<T> : IRepositoryCacheInitializer<T>
    {
        private readonly IRepository<T> repository;

        public DataObjectsRepositoryCacheInitializer(IRepository<T> repository)
        {
            this.repository = repository;
        }

        public void InitializeCache(long[] idList)
        {
            repository.Get(idList);
        }
    }
}
