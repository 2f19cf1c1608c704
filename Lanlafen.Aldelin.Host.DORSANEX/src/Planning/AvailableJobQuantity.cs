/*
 * Holds per-job quantity figures for a work order as plain decimal values, with no logic linking
 * them.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
    public class AvailableJobQuantity
    {
        public long WorkOrderId { get; set; }
        public long JobId { get; set; }
        public decimal TotalQuantity { get; set; }
        public decimal RemainQuantity { get; set; }
        public decimal PossibleToUseQuantity { get; set; }
    }
}
