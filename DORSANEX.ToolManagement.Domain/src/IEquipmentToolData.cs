/*
 * Contract for any type that carries a settable EquipmentToolData value.
 */
namespace DORSANEX.ToolManagement.Domain;

public interface IEquipmentToolData
{
    EquipmentToolData EquipmentToolData { get; set; }
}
