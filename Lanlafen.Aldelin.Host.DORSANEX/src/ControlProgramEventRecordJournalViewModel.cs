/*
 * Concrete journal row for control program events, filled by
 * ControlProgramEventRecordJournalMapper through the IControlProgramEventRecordJournalModel
 * members, with its Id exposed through IIdContainer.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ControlProgramEventRecordJournalViewModel: IIdContainer, IControlProgramEventRecordJournalModel
	{
		public long Id { get; set; }
		/// <summary>
		/// The mapper assigns no value here, so after that projection this array keeps its default
		/// of null.
		/// </summary>
		public IdNameModel[] WorkCenters { get; set; } 
		public ControlProgramVersionTextModel ControlProgramVersion { get; set; }

		public string JobDocumentLink { get; set; }
		public ControlProgramSource ControlProgramSource { get; set; }

		public int Channel { get; set; }
		public Guid DriverIdentifier { get; set; }
		public DateTimeOffset TimeStamp { get; set; }
		public DateTimeOffset? FileModificationDate { get; set; }
		public bool IsAccepted { get; set; }
		public string User { get; set; }
		public ControlProgramEventRecordStatus Status { get; set; }
		public bool IsActivated { get; set; }
		public string Message { get; set; }
	}
}
