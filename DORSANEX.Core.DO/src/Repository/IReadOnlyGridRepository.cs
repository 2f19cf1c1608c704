/*
 * Defines read-only repository contracts: querying, lookup by id, a TryGet whose result is
 * non-null on success, and a grid request that accepts any subclass of GridRequestOptions.
 */
using DORSANEX.Core.Grid;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DORSANEX.Core.DO.Repository
{
	public interface IReadRepository<T>
	{
		IQueryable<T> Get();
		T Get(long id);
		bool TryGet(long id, [NotNullWhen(true)] out T entity);
	}

	public interface IReadOnlyGridRepository<TViewDto> : IReadRepository<TViewDto>
	{		
		GridRequestResult<TViewDto> GetGrid<TOptions>(TOptions gridRequestOptions, Func<string, string> renamer = null, Func<Enum, string> localizer = null) where TOptions : GridRequestOptions;		
	}
}
