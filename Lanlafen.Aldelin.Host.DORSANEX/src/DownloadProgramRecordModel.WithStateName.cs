/*
 * Exposes a downloaded NC program record as a lightweight event. Start and end dates back the
 * period interface, the channel becomes the event number, and the state name is a fixed label. A
 * model is built either from a stored DownloadProgramRecord or from explicit values, copied with
 * Clone, and read by field name through GetFieldValue.
 */
using System;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[Title("Title_DownloadProgramRecordModel")]
	public partial class DownloadProgramRecordModel : IHasDatePeriod, ICloneable, Lanlafen.DORSANEX.EventManager.ILighweightEventInfo
	{
		#region Implementation of IHasDatePeriod

		/// <inheritdoc />
		public DateTimeOffset EventStartTime => StartDate;

		/// <inheritdoc />
		public DateTimeOffset? EventEndTime => EndDate;

		#endregion

		#region Overrides of StateEvenInfo

		/// <inheritdoc />
		public string StateName => "NC program";

		#endregion

		#region Overrides of StateEvenInfo

		/// <inheritdoc />
		public int Number => ChannelId;
		/// <inheritdoc />
		public DriverDeviceClass Class => DriverDeviceClass.Adapter;

		#endregion

		#region Implementation of ICloneable

		/// <inheritdoc />
		public object Clone()
		{
			// Copies every value through the full constructor, but ProgramData is passed as the
			// same DTO reference, so the clone and the original share it.
			return new DownloadProgramRecordModel(
				Id,
				StartDate,
				EndDate,
				DriverIdentifier,
				DriverStateIdentifier,
				TimeStamp,
				ProgramName,
				ChannelId,
				ProgramTextCheckResult,
				ProcessingProgramRecordId,
				ProgramData);
		}

		#endregion

		#region Implementation of IFieldsResolver

		/// <summary>
		/// Resolves a field by its property name for generic consumers; only StartDate, EndDate,
		/// ProgramName and ProgramTextCheckResult are supported.
		/// </summary>
		public object GetFieldValue(string fieldName)
		{
			switch (fieldName)
			{
				case nameof(StartDate):
					return StartDate;
				case nameof(EndDate):
					return EndDate;
				case nameof(ProgramName):
					return ProgramName;
				case nameof(ProgramTextCheckResult):
					return ProgramTextCheckResult;
				default:
					// Any other name, null included, ends here with ArgumentOutOfRangeException.
					throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
			}
		}

		#endregion

		/// <summary>
		/// The record's single Timestamp fills the start date, end date and time stamp, so the
		/// event has zero length. A missing ProcessingProgramRecord gives a null id, and program
		/// data is repacked into a DownloadProgramDataDto only when present.
		/// </summary>
		public DownloadProgramRecordModel(DownloadProgramRecord record)
			: this(
				record.Id,
				record.Timestamp,
				record.Timestamp,
				record.DriverIdentifier,
				record.DriverStateIdentifier,
				record.Timestamp,
				record.ProgramName,
				record.ChannelId,
				record.ProgramTextCheckResult,
				record.ProcessingProgramRecord?.Id,
				record.ProgramData == null
					? null
					: new DownloadProgramDataDto(
						record.ProgramData.Data,
						record.ProgramData.Format,
						record.ProgramData.Hash))
		{
		}

		public DownloadProgramRecordModel(long id, DateTimeOffset startDate, DateTimeOffset? endDate,
			Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset timestamp, string programName,
			int channelId, ProgramTextCheckResult programTextCheckResult, long? processingProgramRecordId,
			DownloadProgramDataDto programData)
		{
			Id = id;
			StartDate = startDate;
			EndDate = endDate;
			DriverIdentifier = driverIdentifier;
			DriverStateIdentifier = driverStateIdentifier;
			TimeStamp = timestamp;
			ProgramName = programName;
			ChannelId = channelId;
			ProgramTextCheckResult = programTextCheckResult;
			ProcessingProgramRecordId = processingProgramRecordId;
			ProgramData = programData;
		}
	}
}
