/*
 * Id and name of equipment, plus its driver identifier and enterprise path.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class EquipmentWithPath : IdNameModel
{
    public Guid DriverIdentifier { get; set; }

    public string EnterprisePath { get; set; }
}
