/*
 * Concrete downtime journal row filled by DowntimeReasonJournalMapper; the work center and the
 * downtime reason each arrive as a separate id and name pair rather than as an IdNameModel.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DowntimeJournalViewModel : IIdContainer, IDowntimeJournalModel
	{
		public long Id { get; set; }
		public int VersionId { get; set; }
		public DateTimeOffset StartDate { get; set; }
		public DateTimeOffset? EndDate { get; set; }
		public DowntimeStatus Status { get; set; }
		public string Comment { get; set; }
		public string User { get; set; }
		public long WorkCenterId { get; set; }
		public string WorkCenterName { get; set; }
		public long DowntimeReasonId { get; set; }
		public string DowntimeReasonName { get; set; }
	}
}
