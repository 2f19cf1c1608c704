
/*
 * Feeds ActualProgressBase the sum of the accepted, rejected and undefined counts, so every
 * outcome counts toward progress.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 50)]
    class ActualTotalProgressValue : ActualProgressBase
    {
        public ActualTotalProgressValue()
			: base(q => q.Accepted + q.Rejected + q.Undefined, "actualTotalProgress")
		{
		}
    }
}
