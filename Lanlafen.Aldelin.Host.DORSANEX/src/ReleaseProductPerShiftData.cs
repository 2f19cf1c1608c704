/*
 * Accepted, unknown and rejected product quantities for one named shift.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ReleaseProductPerShiftData
  {
    public string ShiftName { get; set; }
    public decimal AcceptedQuantity { get; set; }
    public decimal UnknowQuantity { get; set; }
    public decimal RejectedQuantity { get; set; }
  }
}
