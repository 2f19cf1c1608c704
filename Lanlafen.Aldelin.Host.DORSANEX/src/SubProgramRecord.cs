using System;
using System.ComponentModel.DataAnnotations.Schema;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Запись УП .
	/// </summary>
	[HierarchyRoot]
	[Title("title_subProgramRecord")]
	[Index("DriverIdentifier", "StartDate", "EndDate")]
	[Index("DriverIdentifier", "Number", "StartDate", "EndDate")]
	[Index("DriverIdentifier", "Number", "EndDate")]
	[Index("EndDate")]
	[Index("DriverIdentifier", "Number", "StartDate:DESC")]
	public class SubProgramRecord : JournalBase
	{
		/// <summary>
		/// Идентификатор драйвера.
		/// </summary>
		[Field]
		[Title("title_driverIdentifier")]
		public Guid DriverIdentifier
		{
			// The indexes lead with the driver and, most of them, the channel; queries that skip
			// DriverIdentifier can only use the EndDate index.
			get { return GetFieldValue<Guid>(nameof(DriverIdentifier)); }
			set { SetFieldValue(nameof(DriverIdentifier), value); }
		}

		/// <summary>
		/// Идентификатор сработки датчика.
		/// </summary>
		[Field]
		[Title("title_eventIdentifier")]
		public Guid DriverStateIdentifier
		{
			get { return GetFieldValue<Guid>(nameof(DriverStateIdentifier)); }
			set { SetFieldValue(nameof(DriverStateIdentifier), value); }
		}

		/// <summary>
		/// Канал.
		/// </summary>
		[Field]
		[Title("title_channel")]
		public int Number
		{
			get { return GetFieldValue<int>(nameof(Number)); }
			set { SetFieldValue(nameof(Number), value); }
		}

		/// <summary>
		/// Запись УП.
		/// </summary>
		[Field]
		[Title("title_subProgram")]
		public string SubProgram
		{
			get { return GetFieldValue<string>(nameof(SubProgram)); }
			set { SetFieldValue(nameof(SubProgram), value); }
		}

		/// <summary>
		/// Время вставки записи УП.
		/// </summary>
		[Field]
		[Title("title_startDate")]
		public DateTimeOffset StartDate
		{
			get { return GetFieldValue<DateTimeOffset>(nameof(StartDate)); }
			private set { SetFieldValue(nameof(StartDate), value); }
		}

		/// <summary>
		/// Время удаления записи УП.
		/// </summary>
		[Field]
		[Title("title_endDate")]
		public DateTimeOffset? EndDate
		{
			// Null means the subprogram is still present; only SetEndDate fills it after
			// construction.
			get { return GetFieldValue<DateTimeOffset?>(nameof(EndDate)); }
			private set { SetFieldValue(nameof(EndDate), value); }
		}

		/// <summary>
		/// Запись загрузки УП.
		/// </summary>
		[Field]
		[Title("title_downloadSubProgramRecord")]
		[Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Cascade)]
		public DownloadSubProgramRecord DownloadSubProgramRecord
		{
			// Deleting the download record deletes this record; deleting this record leaves the
			// download record.
			get { return GetFieldValue<DownloadSubProgramRecord>(nameof(DownloadSubProgramRecord)); }
			set { SetFieldValue(nameof(DownloadSubProgramRecord), value); }
		}

		/// <summary>
		/// Closes the period; internal so only this assembly can end a run.
		/// </summary>
		internal void SetEndDate(DateTimeOffset endDate)
		{
			EndDate = endDate;
		}

		/// <summary>
		/// StartDate is taken from the event timestamp, and EndDate, DownloadSubProgramRecord stay
		/// unset until assigned later.
		/// </summary>
		public SubProgramRecord(NCSubProgramEventInfo programEvent)
		{
			DriverIdentifier = programEvent.DriverIdentifier;
			DriverStateIdentifier = programEvent.DriverStateIdentifier;
			SubProgram = programEvent.SubProgram;
			StartDate = programEvent.TimeStamp;
			Number = programEvent.Number;
		}

		/// <summary>
		/// Used by the ORM and the pipeline's entity factory, so none of the constructor values are set.
		/// </summary>
		private SubProgramRecord(Session session)
			: base(session)
		{
		}
	}
}
