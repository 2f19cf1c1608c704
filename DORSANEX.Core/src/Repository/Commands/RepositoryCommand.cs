/*
 * DtoType is the generic argument, so Add<Base> holding a derived DTO still reports typeof(Base).
 */
using System;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Repository.Commands
{
	public interface IRepositoryCommand
	{
		Type DtoType { get; }
	}

	public abstract class RepositoryCommand<TDto> : IRepositoryCommand
	{
		public Type DtoType => typeof(TDto);
	}
}
