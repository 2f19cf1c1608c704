/*
 * A data input field with an indicator source flag, linked equipment indicators and editability.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class DataInputTechnologyOperationInputField
{
    public string Name { get; set; }
    public bool FromIndicator { get; set; }
    public InputFieldEquipmentIndicator[] EquipmentIndicators { get; set; }
    public bool Editable { get; set; }
}
