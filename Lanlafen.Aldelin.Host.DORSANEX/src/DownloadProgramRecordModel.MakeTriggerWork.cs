/*
 * Adapts a download-program record to the lightweight event interface. It exposes StartDate and
 * EndDate as the event period, a fixed state name, the channel as the event number and the NC
 * file-exchange device class. It also supplies cloning and two ways of construction.
 */
using System;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using DORSANEX.Core.Cleaning;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[Title("Title_DownloadProgramRecordModel")]
	[MakeTriggerWork]
	public partial class DownloadProgramRecordModel : IHasDatePeriod, ICloneable, ILighweightEventInfo
	{
		public DateTimeOffset EventStartTime => StartDate;

		public DateTimeOffset? EventEndTime => EndDate;

		public string StateName => "NC program";

		public int Number => ChannelId;

		public Lanlafen.DORSANEX.Contracts.DriverDeviceClass Class => Lanlafen.DORSANEX.Contracts.DriverDeviceClass.NCFileExchange;

		/// <summary>
		/// Copies through the full constructor, so every value that constructor sets is carried
		/// into the new instance.
		/// </summary>
		public object Clone()
		{
			return new DownloadProgramRecordModel(Id, StartDate, EndDate, DriverIdentifier,
				DriverStateIdentifier, TimeStamp, ProgramName, ChannelId, ProgramTextCheckResult,
				ProcessingProgramRecordId, ProgramData);
		}

		/// <summary>
		/// The record's Timestamp is used for start, end and timestamp alike, so a converted record
		/// has a zero-length period. Program data is rewrapped in a new DTO built from its data,
		/// format and hash, or stays null when the record has none.
		/// </summary>
		public DownloadProgramRecordModel(DownloadProgramRecord record) : this(record.Id, record.Timestamp, record.Timestamp,
			record.DriverIdentifier, record.DriverStateIdentifier, record.Timestamp, record.ProgramName, record.ChannelId, record.ProgramTextCheckResult, record.ProcessingProgramRecord?.Id, 
			record.ProgramData is not null ? new DownloadProgramDataDto(record.ProgramData.Data, record.ProgramData.Format, record.ProgramData.Hash) : null)
		{
		}

		public DownloadProgramRecordModel(long id, DateTimeOffset startDate, DateTimeOffset? endDate, Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset timestamp,
			string programName, int channelId, ProgramTextCheckResult programTextCheckResult, long? processingProgramRecordId, DownloadProgramDataDto programData)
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
