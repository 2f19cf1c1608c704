/*
 * Deletes the entity with the command's id and returns a new Remove for the same id. When the
 * handler is called through IRepositoryCommandHandler, the base class rejects null commands first.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Core.Repository.CommandHandlers
{
	public class RemoveEntityCommandHandler<TEntity> : RepositoryCommandHandler<Remove<TEntity>>
		where TEntity : class, IIdContainer
	{
		private readonly IRepository<TEntity> repository;

		public override Remove<TEntity> Execute(Remove<TEntity> command)
		{
			var id = command.Id;

			repository.Delete(id);

			return new Remove<TEntity>(id);
		}

		public RemoveEntityCommandHandler(IRepository<TEntity> repository)
			=> this.repository = repository;
	}
}
