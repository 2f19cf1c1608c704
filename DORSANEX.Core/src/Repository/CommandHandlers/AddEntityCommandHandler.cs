/*
 * Stores the command's DTO, then reads the entity back by the DTO's Id and returns it in a new Add
 * command, so callers see the stored form. If the read-back gives null, the Add constructor
 * throws.
 */
using System;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Core.Repository.CommandHandlers
{
	public class AddEntityCommandHandler<TEntity> : RepositoryCommandHandler<Add<TEntity>>
		where TEntity : class, IIdContainer
	{
		private readonly IRepository<TEntity> repository;

		public override Add<TEntity> Execute(Add<TEntity> command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));
			
			repository.Add(command.Dto);

			return new Add<TEntity>(repository.Get(command.Dto.Id));
		}

		public AddEntityCommandHandler(IRepository<TEntity> repository)
			=> this.repository = repository;
	}
}
