/*
 * Unit of measure given by a name and a symbol.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class MeasureUnitBaseModel
{
    public string Name { get; set; }
    public string Symbol { get; set; }
}
