/*
 * Contract for any type that exposes a readable and writable long equipment identifier.
 */
namespace DORSANEX.ToolManagement.Domain;

public interface IEquipmentId
{
    long EquipmentId { get; set; }
}
