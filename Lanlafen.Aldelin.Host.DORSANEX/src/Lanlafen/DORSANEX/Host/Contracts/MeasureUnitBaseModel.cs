/*
 * Name and symbol of a unit of measure.
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
    public class MeasureUnitBaseModel
    {
        public string Name { get; set; }

        public string Symbol { get; set; }
    }
}
