/*
 * Concrete row type for sub program download journals, filled by
 * DownloadSubProgramRecordJournalMapper; the mapper leaves WorkCenters unassigned, so it stays
 * null after projection.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DownloadSubProgramRecordJournalViewModel : IIdContainer, IDownloadSubProgramRecordJournalModel
	{
		public long Id { get; set; }
		public IdNameModel[] WorkCenters { get; set; }
		public Guid DriverIdentifier { get; set; }
		public Guid EventIdentifier { get; set; }
		public DateTimeOffset TimeStamp { get; set; }
		public string SubProgramName { get; set; }
		public int Channel { get; set; }
	}
}
