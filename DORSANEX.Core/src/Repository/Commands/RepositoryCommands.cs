/*
 * Static shortcuts for creating Add, Update and Remove commands. Removing by DTO rejects a null
 * DTO and then removes by its Id. None is one shared empty command array for callers with nothing
 * to execute.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Repository.Commands
{
	public static class RepositoryCommands
	{
		public static Add<TDto> Add<TDto>(TDto dto)
			where TDto : class
			=> new Add<TDto>(dto);

		public static Update<TDto> Update<TDto>(TDto dto, Action<TDto> updateAction)
			where TDto : class, IIdContainer
			=> new Update<TDto>(dto, updateAction);

		public static Remove<TDto> Remove<TDto>(TDto dto)
			where TDto : IIdContainer
			=> dto == null ? throw new ArgumentNullException(nameof(dto)) : Remove<TDto>(dto.Id);

		public static Remove<TDto> Remove<TDto>(long id)
			where TDto : IIdContainer
			=> new Remove<TDto>(id);

		public static IEnumerable<IRepositoryCommand> None { get; } = Array.Empty<IRepositoryCommand>();
	}
}
