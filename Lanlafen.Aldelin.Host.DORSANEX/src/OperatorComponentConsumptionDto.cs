/*
 * Plain data holder for one component consumed under a batch, with its quantity.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class OperatorComponentConsumptionDto
    {
        public long ComponentId { get; set; }
        public string Batch { get; set; }
        public decimal Quantity { get; set; }
    }
}
