/*
 * Creates, reads, edits and removes storage zones, which belong to a department, and lists the
 * zones of a department and the units of a zone for tree views. Zone addresses must be unique
 * regardless of case, and Edit changes only name and description.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageZoneService : IStorageZoneService
{
    public IQueryable<StorageZoneDto> Get()
    {
        // IsEmpty is computed inside the query as the absence of any storage unit.
        return Query.All<StorageZone>().Select(storage => new StorageZoneDto
        {
            Id           = storage.Id,
            Address      = storage.Address,
            Description  = storage.Description,
            IsEmpty      = !storage.StorageUnits.Any(),
            Name         = storage.Name,
            DepartmentId = storage.Department.Id
        });
    }

    public StorageZoneDto Get(long id)
    {
        if (Query.SingleOrDefault<StorageZone>(id) is not { } storageZone)
        {
            throw new StorageZoneNotFoundException();
        }

        // Here IsEmpty is true when the unit collection is null or has no items, and a zone
        // without a department reports DepartmentId 0.
        return new()
        {
            Id           = storageZone.Id,
            Address      = storageZone.Address,
            Description  = storageZone.Description,
            IsEmpty      = !(storageZone.StorageUnits?.Count > 0),
            Name         = storageZone.Name,
            DepartmentId = storageZone.Department?.Id??0
        };
    }

    public long Add(StorageZoneDto dto)
    {
        // The duplicate check runs before the department lookup, so a duplicate address fails with
        // StorageZoneAlreadyExistException even if the department is also missing.
        if (Query.All<StorageZone>().Any(sz => sz.Address.ToLower() == dto.Address.ToLower()))
        {
            throw new StorageZoneAlreadyExistException();
        }

        if (Query.SingleOrDefault<DORSANEXDepartment>(dto.DepartmentId) is not { } department)
        {
            throw new DepartmentNotFoundException();
        }

        // Returns the new entity's Id.
        return new StorageZone
        {
            Department  = department,
            Name        = dto.Name,
            Address     = dto.Address,
            Description = dto.Description
        }.Id;
    }

    public void Edit(StorageZoneDto dto)
    {
        if (Query.SingleOrDefault<StorageZone>(dto.Id) is not { } storageZone)
        {
            throw new StorageZoneNotFoundException();
        }
        
        storageZone.Description = dto.Description;
        storageZone.Name        = dto.Name;
    }
    
    public void Remove(long id)
    {
        // Does nothing when the id does not exist.
        Query.SingleOrDefault<StorageZone>(id)?.Remove();
    }
    
    /// <summary>
    /// Both tree lists are ordered by name and fully built with ToList before returning.
    /// </summary>
    public IEnumerable<StorageZoneTreeViewModel> GetZonesTreeByDepartament(long departamentId) =>
        Query.All<StorageZone>().Where(storageZone => storageZone.Department.Id == departamentId)
            .OrderBy(storageZone => storageZone.Name)
            .Select(e => new StorageZoneTreeViewModel(e))
            .ToList();

    public IEnumerable<StorageUnitTreeViewModel> GetUnitsAsTree(long storageZoneId) =>
        Query.All<StorageUnit>().Where(unit => unit.StorageZone.Id == storageZoneId)
            .OrderBy(unit => unit.Name)
            .Select(e => new StorageUnitTreeViewModel(e))
            .ToList();
}
