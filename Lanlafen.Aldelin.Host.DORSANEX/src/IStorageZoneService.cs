/*
 * Provides CRUD for storage zones, the zone tree of one department, and the unit tree inside a
 * zone.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IStorageZoneService : ICrudService<StorageZoneDto>
	{
		IEnumerable<StorageZoneTreeViewModel> GetZonesTreeByDepartament(long departamentId);

		IEnumerable<StorageUnitTreeViewModel> GetUnitsAsTree(long storageZoneId);
	}
}
