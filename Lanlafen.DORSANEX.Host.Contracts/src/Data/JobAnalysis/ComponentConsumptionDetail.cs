/*
 * Records a quantity of one component batch consumed, tied to a job output by its id.
 */
namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis
{
	public class ComponentConsumptionDetail
	{
		public long JobOutputId { get; set; }

		public string Component { get; set; }

		public string Batch { get; set; }

		public decimal Quantity { get; set; }
	}
}
