/*
 * Base for typed command handlers. The non-generic Execute rejects null and passes a command of
 * type TCommand, or of a subtype, to the typed Execute. Any other command throws
 * InvalidCastException naming both types.
 */
using System;
using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Core.Repository.CommandHandlers
{
	public abstract class RepositoryCommandHandler<TCommand> : IRepositoryCommandHandler
		where TCommand : class, IRepositoryCommand
	{
		public abstract TCommand Execute(TCommand command);

		IRepositoryCommand IRepositoryCommandHandler.Execute(IRepositoryCommand command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			if (command is TCommand typedCommand)
				return Execute(typedCommand);

			throw new InvalidCastException(
				$"Command handler supplied with invalid command of type '{command.GetType()}'. This handler accepts only commands of type '{typeof(TCommand)}'");
		}
	}
}
