/*
 * Carries one non-null DTO to be added; a null DTO throws ArgumentNullException at construction.
 */
using System;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Repository.Commands
{
	public class Add<TDto> : RepositoryCommand<TDto>
		where TDto : class
	{
		public TDto Dto { get; }

		public Add(TDto dto)
			=> Dto = dto ?? throw new ArgumentNullException(nameof(dto));
	}
}
