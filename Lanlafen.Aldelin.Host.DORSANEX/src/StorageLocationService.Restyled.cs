/*
 * Creates, reads, edits and removes storage locations, each belonging to a storage unit. Add
 * builds a location's full address once, from its unit's full address, the separator and its own
 * address. Edit changes only name and description, so address fields stay fixed after creation.
 */
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageLocationService : IStorageLocationService
{
    public IQueryable<StorageLocationDto> Get()
    {
        // Returns a deferred query; nothing is read until the caller enumerates it.
        return Query.All<StorageLocation>().Select(location => new StorageLocationDto
        {
            Name            = location.Name,
            Description     = location.Description,
            Address         = location.Address,
            FullAddress     = location.FullAddress,
            Id              = location.Id,
            StorageUnitId   = location.StorageUnit.Id,
            AddressSeparator = location.AddressSeparator.ToString()
        });
    }

    public StorageLocationDto Get(long id) => Query.SingleOrDefault<StorageLocation>(id) is not { } storageLocation 
        ? throw new StorageLocationNotFoundException()
        : new()
        {
            Name            = storageLocation.Name,
            Description     = storageLocation.Description,
            Address         = storageLocation.Address,
            FullAddress     = storageLocation.FullAddress,
            Id              = storageLocation.Id,
            StorageUnitId   = storageLocation.StorageUnit.Id,
            AddressSeparator = storageLocation.AddressSeparator.ToString()
        };

    public void Remove(long id)
    {
        // Removing an id that does not exist does nothing.
        Query.SingleOrDefault<StorageLocation>(id)?.Remove();
    }

    public long Add(StorageLocationDto dto)
    {
        if (Query.SingleOrDefault<StorageUnit>(dto.StorageUnitId) is not { } storageUnit)
        {
            throw new StorageUnitNotFoundException();
        }
        // Example: unit full address A1-R2, separator '-', address 05 gives A1-R2-05.
        var fullAddress = $"{storageUnit.FullAddress}{dto.AddressSeparator}{dto.Address}";
        // Duplicates are compared case-insensitively across all locations, whatever their unit.
        if (Query.All<StorageLocation>().Any(sl => sl.FullAddress.ToLower() == fullAddress.ToLower()))
        {
            throw new StorageLocationAlreadyExistException();
        }

        // Only the first character of the separator string is stored, and an empty string gives
        // the null character. The new entity's Id is returned.
        return new StorageLocation
        {
            StorageUnit      = storageUnit, 
            Name             = dto.Name,
            Address          = dto.Address,
            Description      = dto.Description,
            AddressSeparator = dto.AddressSeparator.FirstOrDefault(), 
            FullAddress      = fullAddress
        }.Id;
    }

    public void Edit(StorageLocationDto dto)
    {
        if (Query.SingleOrDefault<StorageLocation>(dto.Id) is not { } storageLocation)
        {
            throw new StorageLocationNotFoundException();
        }

        storageLocation.Description = dto.Description;
        storageLocation.Name        = dto.Name;
    }
}
