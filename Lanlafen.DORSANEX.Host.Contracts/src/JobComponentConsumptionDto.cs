/*
 * Records a consumed component batch quantity against one job output, with the component and the
 * batch given as text.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class JobComponentConsumptionDto
{
    public long Id { get; set; }
    public long JobOutputId { get; set; }
    public string Component { get; set; }
    public string Batch { get; set; }
    public decimal Quantity { get; set; }
}
