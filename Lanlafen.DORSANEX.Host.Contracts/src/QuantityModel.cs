/*
 * Mutable counterpart of Quantity; Quantity converts to and from it implicitly, copying all three
 * amounts.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class QuantityModel
{
    public decimal Accepted { get; set; }
    public decimal Undefined { get; set; }
    public decimal Rejected { get; set; }

    public QuantityModel()
    {
    }

    public QuantityModel(decimal accepted, decimal undefined, decimal rejected)
    {
        Accepted = accepted;
        Undefined = undefined;
        Rejected = rejected;
    }
}
