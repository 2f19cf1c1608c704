/*
 * Provides CRUD for storage units, plus a tree of the storage locations in one unit.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IStorageUnitService : ICrudService<StorageUnitDto>
	{
		IEnumerable<StorageLocationTreeViewModel> GetLocationsAsTree(long idStorageUnit);
	}
}
