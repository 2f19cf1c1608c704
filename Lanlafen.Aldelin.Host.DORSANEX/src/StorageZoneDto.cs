/*
 * Storage zone data together with its department id and an IsEmpty flag.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageZoneDto : StorageDtoBase
{
    public long DepartmentId { get; set; }
    public bool IsEmpty { get; set; }
}
