/*
 * Carries the id of an entity to remove. Ids below zero throw ArgumentOutOfRangeException, which
 * matches the rule CacheKey enforces.
 */
using System;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Repository.Commands
{
	public class Remove<TDto> : RepositoryCommand<TDto>
	{
		public long Id { get; }

		public Remove(long id)
		{
			if (id < 0) {
				throw new ArgumentOutOfRangeException(nameof(id), id, $"Parameter should be >= 0");
			}

			Id = id;
		}
	}
}
