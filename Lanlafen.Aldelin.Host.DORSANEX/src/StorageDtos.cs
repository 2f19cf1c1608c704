/*
 * Data carriers for the storage hierarchy of zones, units and locations; each child DTO holds its
 * parent's id.
 */
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageDtoBase
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Address { get; set; }
    public string FullAddress { get; set; }
    /// <summary>
    /// Kept as a string here; the services store only its first character.
    /// </summary>
    public string AddressSeparator { get; set; }
}

public class StorageLocationDto: StorageDtoBase
{
    public long StorageUnitId { get; set; }
}

public class StorageUnitDto: StorageDtoBase
{
    public long StorageZoneId { get; set; }
}

public class StorageZoneDto: StorageDtoBase
{
    public long DepartmentId { get; set; }
    /// <summary>
    /// True when the zone has no storage units.
    /// </summary>
    public bool IsEmpty { get; set; }
}


public class StorageZoneIdent
{
    public long Id { get; set; }
    public string Name { get; set; }
}
