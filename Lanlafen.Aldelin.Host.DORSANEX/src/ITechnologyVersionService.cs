/*
 * Lookup and removal of technology versions; on TryGet, NotNullWhen(true) marks result as non-null
 * only when the call returns true.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ITechnologyVersionService
	{
		IQueryable<TechnologyVersionModel> Get();

		TechnologyVersionModel Get(long id);

		bool TryGet(long? id, [NotNullWhen(true)] out TechnologyVersionModel? result);

		TechnologyVersionModel GetActiveTechnology(long productVersionId);

		void Remove(long technologyVersionId);
	}
}
