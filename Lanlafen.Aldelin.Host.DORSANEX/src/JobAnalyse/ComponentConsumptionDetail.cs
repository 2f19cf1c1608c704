/*
 * Records a component and batch with a quantity, linked by id to one job output.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    public class ComponentConsumptionDetail
    {
        public long JobOutputId { get; set; }
        public string Component { get; set; }
        public string Batch { get; set; }
        public decimal Quantity { get; set; }
    }
}
