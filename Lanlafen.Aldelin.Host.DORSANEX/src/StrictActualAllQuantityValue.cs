
/*
 * Hidden strict quantity source that counts accepted, undefined and rejected amounts together. The
 * base divides their sum by run-period hours to get speed.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 170, Hidden = true)]
    class StrictActualAllQuantityValue : StrictActualQuantityValue
    {
        protected override double GetQuantity(QuantityField q)
        {
            return (double)(q.Accepted + q.Undefined + q.Rejected);
        }

        public StrictActualAllQuantityValue() : base("actualAllQuantity") 
        {
        }
    }
}
