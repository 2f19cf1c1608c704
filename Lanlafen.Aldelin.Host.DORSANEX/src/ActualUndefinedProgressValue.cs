
/*
 * Feeds ActualProgressBase a selector that reads only the undefined count, published as
 * actualUndefinedProgress.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 40)]
    class ActualUndefinedProgressValue : ActualProgressBase
    {
        public ActualUndefinedProgressValue()
			: base(q => q.Undefined, "actualUndefinedProgress")
		{
		}
    }
}
