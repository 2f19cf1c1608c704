/*
 * Request payload with no behaviour of its own; it bundles a quantity for one order with a
 * comment, foreman credentials and the component consumption rows that go with it.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class AppendQuantityDto
    {
        public long OrderId { get; set; }
        public QuantityModel Quantity { get; set; }
        public string Comment { get; set; }
        public OperatorLoginModel ForemanCredentials { get; set; }
        public OperatorComponentConsumptionDto[] ComponentConsumptions { get; set; }
    }
}
