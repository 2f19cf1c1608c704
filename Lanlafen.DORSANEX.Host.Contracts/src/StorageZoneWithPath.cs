/*
 * A storage zone's id and name, together with its enterprise path text.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class StorageZoneWithPath
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string EnterprisePath { get; set; }
}
