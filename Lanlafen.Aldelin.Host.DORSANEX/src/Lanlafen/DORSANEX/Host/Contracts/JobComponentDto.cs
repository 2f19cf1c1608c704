/*
 * Component reference with a decimal quantity for a job.
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
    public class JobComponentDto
    {
        public long Id { get; set; }

        public ComponentDto Component { get; set; }

        public decimal Quantity { get; set; }
    }
}
