/*
 * Loads the stored entity by the command's Id, applies the command's update action to it, and
 * saves it. It then returns a clone of the command holding the entity as read back, so the action
 * runs on the stored entity apart from the command's own DTO.
 */
using System;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Core.Repository.CommandHandlers
{
	public class UpdateEntityCommandHandler<TEntity> : RepositoryCommandHandler<Update<TEntity>>
		where TEntity : class, IIdContainer
	{
		private readonly IRepository<TEntity> repository;

		public override Update<TEntity> Execute(Update<TEntity> command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			var entity = repository.Get(command.Id);

			command.ExecuteUpdate(entity);
			repository.Update(entity);

			// The clone holds the re-read entity as stored, without the update action applied again.
			return command.CloneWithNewDto(repository.Get(entity.Id));
		}

		public UpdateEntityCommandHandler(IRepository<TEntity> repository)
			=> this.repository = repository;
	}
}
