/*
 * Pairs an equipment id with an indicator id.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class InputFieldEquipmentIndicator
{
    public long EquipmentId { get; set; }
    public long IndicatorId { get; set; }
}
