
/*
 * Hidden strict quantity source that counts accepted plus undefined amounts and leaves out
 * rejected ones, before the base turns the sums into hourly speed.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 160, Hidden = true)]
    class StrictActualGoodQuantityValue : StrictActualQuantityValue
    {
        protected override double GetQuantity(QuantityField q)
        {
            return (double)(q.Accepted + q.Undefined);
        }

        public StrictActualGoodQuantityValue() : base("actualGoodQuantity") 
        {
        }
    }
}
