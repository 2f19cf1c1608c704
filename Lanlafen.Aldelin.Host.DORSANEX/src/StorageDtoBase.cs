/*
 * Fields shared by the storage zone, unit and location DTOs. The address separator travels as a
 * string here, while the entities keep a single character.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageDtoBase
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Address { get; set; }
    public string FullAddress { get; set; }
    public string AddressSeparator { get; set; }
}
