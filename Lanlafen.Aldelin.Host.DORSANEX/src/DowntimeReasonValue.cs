/*
 * Base for downtime sources that keep only reasons whose system-defined reason equals the value
 * given to the constructor. Subclasses supply just that value and a name.
 */
using System.Linq.Expressions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal abstract class DowntimeReasonValue : DowntimeValueBase
    {
		private readonly SystemDefinedReasonOfDowntime? systemReason;
		
		protected DowntimeReasonValue(SystemDefinedReasonOfDowntime systemReason, string name)
			: base(name)
		{
			this.systemReason = systemReason;
		}

		protected override Expression<System.Func<DowntimeReason, bool>> ReasonFilter => reason => reason.Reason.SystemDefinedReasonOfDowntime == systemReason;
    }
}
