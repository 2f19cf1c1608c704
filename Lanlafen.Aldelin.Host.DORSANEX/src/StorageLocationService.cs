/*
 * Maps between StorageLocation entities and DTOs for listing, reading, adding, editing and
 * removing. A location's full address is its unit's full address, plus the separator, plus its own
 * address. No two locations may share a full address, ignoring case.
 */
using DORSANEX.Core.DO;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageLocationService  : IStorageLocationService
{
    /// <summary>
    /// Returns an unexecuted query; the projection runs only when the caller enumerates it.
    /// </summary>
    public IQueryable<StorageLocationDto> Get()
    {
       return Query.All<StorageLocation>().Select(location =>
           new StorageLocationDto
           {
               Name = location.Name,
               Description = location.Description,
               Address = location.Address,
               FullAddress = location.FullAddress,
               Id = location.Id,
               StorageUnitId = location.StorageUnit.Id,
               AddressSeparator = location.AddressSeparator.ToString()
           });
    }

    public StorageLocationDto Get(long id)
    {
        var location = Query.SingleOrDefault<StorageLocation>(id);

        if (location == null)
        {
            throw new StorageLocationNotFoundException();
        }

        return new StorageLocationDto
        {
            Name = location.Name,
            Description = location.Description,
            Address = location.Address,
            FullAddress = location.FullAddress,
            Id = location.Id,
            StorageUnitId = location.StorageUnit.Id,
            AddressSeparator = location.AddressSeparator.ToString()
        };
    }
    
    /// <summary>
    /// An unknown id is ignored instead of raising not-found.
    /// </summary>
    public void Remove(long id)
    {
        var storedEntity = Query.SingleOrDefault<StorageLocation>(id);
        storedEntity?.Remove();
    }

    public long Add(StorageLocationDto dto)
    {
        var storageUnit = Query.SingleOrDefault<StorageUnit>(dto.StorageUnitId);
        
        if(storageUnit == null)
        {
            throw new StorageUnitNotFoundException();
        }

        // For example, unit full address "A-01", separator "-" and address "03" give "A-01-03".
        var fullAddress = storageUnit.FullAddress + dto.AddressSeparator + dto.Address;
        
        // The duplicate check covers locations in every unit, not just this one, since full
        // addresses are compared as a whole.
        if (Query.All<StorageLocation>().Any(sl => sl.FullAddress.ToLower() == fullAddress.ToLower()))
        {
            throw new StorageLocationAlreadyExistException();
        }

        var storageLocation = new StorageLocation
        {
            StorageUnit = storageUnit,
            Name = dto.Name,
            Address = dto.Address,
            Description = dto.Description,
            AddressSeparator = dto.AddressSeparator.FirstOrDefault(),
            FullAddress = fullAddress
        };

        return storageLocation.Id;
    }

    /// <summary>
    /// Only Name and Description change, so Address, FullAddress and the parent unit stay
    /// consistent with the duplicate check made in Add.
    /// </summary>
    public void Edit(StorageLocationDto dto)
    {
        var storedEntity = Query.SingleOrDefault<StorageLocation>(dto.Id);

        if (storedEntity == null)
        {
            throw new StorageLocationNotFoundException();
        }

        storedEntity.Description = dto.Description;
        storedEntity.Name = dto.Name;
    }
}
