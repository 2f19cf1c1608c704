namespace DORSANEX.Core.Repository;

/// <summary>
/// Loads entities into the repository cache in advance.
/// </summary>
public interface IRepositoryCacheInitializer
{
    /// <summary>
    /// Takes the ids of the entities to load.
    /// </summary>
    void InitializeCache(long[] idList);
}

/// <summary>
/// The cache initializer of the entities of type T; the repository adapter resolves it by the cache
/// owner type.
/// </summary>
public interface IRepositoryCacheInitializer<T> : IRepositoryCacheInitializer
{
}
