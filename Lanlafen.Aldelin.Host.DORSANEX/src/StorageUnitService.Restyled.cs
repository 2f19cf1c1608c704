/*
 * Creates, reads, edits and removes storage units inside storage zones, and lists a unit's
 * locations for a tree view. Add builds the unit's full address from the zone's address, the
 * separator and the unit's address, and rejects a case-insensitive duplicate. Edit changes only
 * name and description.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageUnitService : IStorageUnitService
{
    public IQueryable<StorageUnitDto> Get()
    {
        // Deferred query; it runs when the caller enumerates it.
        return Query.All<StorageUnit>().Select(storageUnit => new StorageUnitDto
        {
            Id               = storageUnit.Id,
            Name             = storageUnit.Name,
            Address          = storageUnit.Address,
            AddressSeparator = storageUnit.AddressSeparator.ToString(),
            FullAddress      = storageUnit.FullAddress,
            Description      = storageUnit.Description,
            StorageZoneId    = storageUnit.StorageZone.Id
        });
    }

    public StorageUnitDto Get(long id)
    {
        if (Query.SingleOrDefault<StorageUnit>(id) is not { } storageUnit)
        {
            throw new StorageUnitNotFoundException();
        }
        return new()
        {
            Id               = storageUnit.Id,
            Name             = storageUnit.Name,
            Address          = storageUnit.Address,
            AddressSeparator = storageUnit.AddressSeparator.ToString(),
            FullAddress      = storageUnit.FullAddress,
            Description      = storageUnit.Description,
            StorageZoneId    = storageUnit.StorageZone.Id
        };
    }

    /// <summary>
    /// Does nothing when the id does not exist.
    /// </summary>
    public void Remove(long id) => Query.SingleOrDefault<StorageUnit>(id)?.Remove();

    public long Add(StorageUnitDto dto)
    {
        if (Query.SingleOrDefault<StorageZone>(dto.StorageZoneId) is not { } storageZone)
        {
            throw new StorageZoneNotFoundException();
        }

        // Example: zone address Z1, separator '.', unit address U3 gives Z1.U3, which later
        // prefixes each location's full address.
        var fullAddress = $"{storageZone.Address}{dto.AddressSeparator}{dto.Address}";

        // The uniqueness check ignores case and spans units in every zone.
        if (Query.All<StorageUnit>().Any(su => su.FullAddress.ToLower() == fullAddress.ToLower()))
        {
            throw new StorageUnitAlreadyExistException();
        }
        // Only the separator's first character is stored; the new entity's Id is returned.
        return new StorageUnit
        {
            StorageZone      = storageZone,
            AddressSeparator = dto.AddressSeparator.FirstOrDefault(),
            Address          = dto.Address,
            FullAddress      = fullAddress,
            Name             = dto.Name,
            Description      = dto.Description
        }.Id;
    }

    public void Edit(StorageUnitDto dto)
    {
        if (Query.SingleOrDefault<StorageUnit>(dto.Id) is not { } storageUnit)
        {
            throw new StorageUnitNotFoundException();
        }

        storageUnit.Description = dto.Description;
        storageUnit.Name        = dto.Name;
    }

    /// <summary>
    /// Returns one unit's locations ordered by name. ToList builds the whole list here, so the
    /// result is evaluated once rather than on each enumeration.
    /// </summary>
    public IEnumerable<StorageLocationTreeViewModel> GetLocationsAsTree(long idStorageUnit) =>
        Query.All<StorageLocation>().Where(storageLocation => storageLocation.StorageUnit.Id == idStorageUnit)
            .OrderBy(storageLocation => storageLocation.Name)
            .Select(e => new StorageLocationTreeViewModel(e))
            .ToList();
}
