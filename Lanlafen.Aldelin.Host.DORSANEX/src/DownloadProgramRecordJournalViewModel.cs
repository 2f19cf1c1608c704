/*
 * Concrete row type for download program journals, with the fields
 * DownloadProgramRecordJournalMapper assigns plus an Id for IIdContainer.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class DownloadProgramRecordJournalViewModel : IIdContainer, IDownloadProgramRecordJournalModel
	{
		public long Id { get; set; }
		/// <summary>
		/// The mapper does not assign this, so a projected row leaves it null.
		/// </summary>
		public IdNameModel[] WorkCenters { get; set; }
		public Guid DriverIdentifier { get; set; }
		public Guid EventIdentifier { get; set; }
		public DateTimeOffset TimeStamp { get; set; }
		public string ControlProgramName { get; set; }
		public int Channel { get; set; }
		public string ProcessingProgramRecord { get; set; }
		public ProgramTextCheckResult ProgramTextCheckResult { get; set; }
	}
}
