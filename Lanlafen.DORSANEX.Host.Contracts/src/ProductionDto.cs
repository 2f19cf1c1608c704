/*
 * The production part of a job: order, planned count, product name and code, quantity, production
 * type, technology and the quantity for the current personal shift. Order and Quantity are
 * required, and the rest may stay unset.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class ProductionDto
{
    public required string Order { get; set; }

    public decimal PlannedCount { get; set; }

    public string ProductName { get; set; }

    public string ProductCode { get; set; }

    public required QuantityModel Quantity { get; set; }

    public ProductionType ProductionType { get; set; }

    public TechnologyDto Technology { get; set; }

    /// <summary>
    /// Quantity value for current shift
    /// </summary>
    public QuantityModel CurrentPersonalShiftQuantity { get; set; }
}
