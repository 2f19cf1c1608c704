
/*
 * Feeds ActualProgressBase a selector that reads only the rejected count, published as
 * actualRejectedProgress.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 30)]
    class ActualRejectedProgressValue : ActualProgressBase
    {
        public ActualRejectedProgressValue()
			: base(q => q.Rejected, "actualRejectedProgress")
		{
		}
    }
}
