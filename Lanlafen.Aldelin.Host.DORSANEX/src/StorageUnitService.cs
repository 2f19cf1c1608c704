/*
 * Maps between StorageUnit entities and DTOs, and lists a unit's locations as tree nodes. A unit's
 * full address is built from its zone's Address, the separator and its own address. No two units
 * may share a full address, ignoring case.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageUnitService : IStorageUnitService
{
    
    /// <summary>
    /// Returns an unexecuted query that is projected to DTOs only when enumerated.
    /// </summary>
    public IQueryable<StorageUnitDto> Get()
    {
        return  Query.All<StorageUnit>().Select(storageUnit =>
            new StorageUnitDto
            {
                Id = storageUnit.Id,
                Name = storageUnit.Name,
                Address = storageUnit.Address,
                AddressSeparator = storageUnit.AddressSeparator.ToString(),
                FullAddress = storageUnit.FullAddress,
                Description = storageUnit.Description,
                StorageZoneId = storageUnit.StorageZone.Id
            });
    }

    public StorageUnitDto Get(long id)
    {
        var storageUnit = Query.SingleOrDefault<StorageUnit>(id);

        if(storageUnit == null)
        {
            throw new StorageUnitNotFoundException();
        }
        
        return new StorageUnitDto
        {
            Id = storageUnit.Id,
            Name = storageUnit.Name,
            Address = storageUnit.Address,
            AddressSeparator = storageUnit.AddressSeparator.ToString(),
            FullAddress = storageUnit.FullAddress,
            Description = storageUnit.Description,
            StorageZoneId = storageUnit.StorageZone.Id
        };
    }
    
    /// <summary>
    /// Removing an id that does not exist does nothing.
    /// </summary>
    public void Remove(long id)
    {
        var storedEntity = Query.SingleOrDefault<StorageUnit>(id);
        storedEntity?.Remove();
    }

    public long Add(StorageUnitDto dto)
    {
        var storageZone = Query.SingleOrDefault<StorageZone>(dto.StorageZoneId);
        
        if(storageZone == null)
        {
            throw new StorageZoneNotFoundException();
        }

        // Uses the zone's Address. For example, zone "B", separator "." and address "12" give
        // "B.12".
        var fullAddress = storageZone.Address + dto.AddressSeparator + dto.Address;
        
        // Duplicates are checked across all zones, comparing lower-cased full addresses.
        if (Query.All<StorageUnit>().Any(su => su.FullAddress.ToLower() == fullAddress.ToLower()))
        {
            throw new StorageUnitAlreadyExistException();
        }

        var storageUnit = new StorageUnit
        {
            StorageZone = storageZone,
            AddressSeparator = dto.AddressSeparator.FirstOrDefault(),
            Address = dto.Address,
            FullAddress = fullAddress,
            Name = dto.Name,
            Description = dto.Description
        };

        return storageUnit.Id;
    }
    
    /// <summary>
    /// Only Name and Description can change; the address fields keep the values set in Add.
    /// </summary>
    public void Edit(StorageUnitDto dto)
    {
        var storedEntity = Query.SingleOrDefault<StorageUnit>(dto.Id);

        if (storedEntity == null)
        {
            throw new StorageUnitNotFoundException();
        }

        storedEntity.Description = dto.Description;
        storedEntity.Name = dto.Name;
    }

    /// <summary>
    /// Returns the unit's locations sorted by name, materialized by ToList; an unknown unit id
    /// gives an empty list.
    /// </summary>
    public IEnumerable<StorageLocationTreeViewModel> GetLocationsAsTree(long idStorageUnit)
    {
        return Query.All<StorageLocation>().Where(storageLocation => storageLocation.StorageUnit.Id == idStorageUnit)
            .OrderBy(storageLocation => storageLocation.Name)
            .Select(e => new StorageLocationTreeViewModel(e))
            .ToList();
    }
}
