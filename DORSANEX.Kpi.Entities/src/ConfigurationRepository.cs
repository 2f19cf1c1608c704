/*
 * Wraps another configuration repository and adds soft deletion. Deleting a configuration first
 * removes the storage operations that point at it, through a scoped storage-operation service, and
 * then sets IsDeleted on the configuration. Get() hides flagged rows, while GetAll() reads the
 * innermost repository so flagged rows stay visible.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Services;
using DORSANEX.Kpi.Contracts;
using static System.Linq.Enumerable;

namespace DORSANEX.Kpi.Entities;

public class ConfigurationRepository : IRepository<Configuration>
{
	private readonly IRepository<Configuration> wrappedRepository;

	private readonly IInScopeExecutor<IEntityService<Contracts.StorageOperation>> storageOperationServiceExecutor;

	public ConfigurationRepository(
		IRepository<Configuration> wrappedRepository,
		IInScopeExecutor<IEntityService<Contracts.StorageOperation>> storageOperationServiceExecutor)
	{
		this.wrappedRepository = wrappedRepository;
		this.storageOperationServiceExecutor = storageOperationServiceExecutor;
	}

	public Configuration Add(Configuration entity)
	{
		var result = wrappedRepository.Add(entity);
		return result;
	}

	public void Delete(long id)
	{
		// Runs inside the executor's scope, so every storage operation whose ConfigurationId
		// equals the id is gone before the configuration is flagged.
		this.storageOperationServiceExecutor.Execute(svc => 
		{
			// Ids are copied into an array first so the deletions below do not run while the query
			// is still being enumerated.
			var ids = svc.Get().Where(op => op.ConfigurationId == id).Select(op => op.Id).ToArray();
			foreach (var opId in ids)
				svc.Delete(opId);
		});

		var configToDelete = this.wrappedRepository.Get(id);
		// Only the flag is set on the entity returned by the wrapped repository; no Update call is
		// made on it here.
		configToDelete.IsDeleted = true;
	}

	public IQueryable<Configuration> Get()
	{
		// Lookups by id below pass straight through, so a flagged configuration is still returned
		// by Get(id).
		var result = wrappedRepository.Get().Where(c => c.IsDeleted == false);
		return result;
	}

	public IQueryable<Configuration> GetAll()
	{
		return GetParentRepository(wrappedRepository).Get();
	}

	private IRepository<Configuration> GetParentRepository(IRepository<Configuration> wrappedRepository)
	{
		// Unwraps nested layers recursively: A wrapping B wrapping a plain repository R returns R,
		// so GetAll bypasses every IsDeleted filter.
		if (wrappedRepository is not ConfigurationRepository wr)
			return wrappedRepository;

		return GetParentRepository(wr.wrappedRepository);
	}

	public Configuration Get(long id)
	{
		var result = wrappedRepository.Get(id);
		return result;
	}

	public Configuration Update(Configuration entity)
	{
		var result = wrappedRepository.Update(entity);
		return result;
	}

	public bool TryGet(long id, out Configuration entity) => wrappedRepository.TryGet(id, out entity);

	public Configuration[] Get(long[] idArray) => wrappedRepository.Get(idArray);

	public Configuration[] Update(Configuration[] dtoArray) => wrappedRepository.Update(dtoArray);

	public void Delete(long[] idList)
	{
		foreach (var id in idList)
			Delete(id);
	}

	public void Delete(Configuration[] entities) => Delete(entities.Select(e => e.Id).ToArray());
}
