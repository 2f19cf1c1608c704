/*
 * Describes a storage position by optional zone, location and unit ids, any of which may be null.
 */
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Models;

public class Storage
{
    public long? StorageZoneId { get; set; }
    public long? StorageLocationId { get; set; }
    public long? StorageUnitId { get; set; }
}
