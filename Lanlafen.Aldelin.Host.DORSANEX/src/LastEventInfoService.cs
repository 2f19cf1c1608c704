/*
 * Collects the last known events of many kinds for a given set of drivers. Get asks the event
 * source, through GetPreviousEventsOf, for earlier events of each event-info type and keeps those
 * whose driver is in the requested set. For five record-model kinds, a helper also fills gaps from
 * the database. Inside one dbContextExecutor read, it takes the newest stored record of each
 * requested driver that the event source had nothing for, converts it to the model, and places it
 * after the event-source entries. Both fields are set once in the constructor and are shared by
 * every method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Provides functionality to get previous events of eventSource.
/// </summary>
public class LastEventInfoService : ILastEventInfoService
{
	/// <summary>
	/// Opens a scope around each database read. Only the five fallback helpers use it, with one
	/// ExecuteRead each per call of Get.
	/// </summary>
	private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
	/// <summary>
	/// Holds the earlier events per type. Only GetPreviousEventsOf reads it.
	/// </summary>
	private readonly IEventSource eventSource;

	/// <summary>
	/// Initializes a new instance of the <see cref="LastEventInfoService"/> type.
	/// </summary>
	/// <param name="dbContextExecutor">Instance of <see cref="IInScopeExecutor{IDatabaseContext}"/> to manage lifetime of DB context.</param>
	/// <param name="eventSource">Instance of <see cref="IEventSource"/> to manage previous events of drivers.</param>
	public LastEventInfoService(IInScopeExecutor<IDatabaseContext> dbContextExecutor, IEventSource eventSource)
	{
		this.dbContextExecutor = dbContextExecutor;
		this.eventSource = eventSource;
	}

	/// <inheritdoc />
	public IEnumerable<ILighweightEventInfo> Get(Guid[] driverIdentifiers)
	{
		// AddRange enumerates each source right away, so every event-source lookup and database
		// read finishes before Get returns, not when the caller iterates the result. Entries keep
		// this order: the plain event-info types first, then the five record models.
		var lastEvents = new List<ILighweightEventInfo>();
		lastEvents.AddRange(GetPreviousEventsOf<ActiveToolEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<AxisLoadEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<EquipmentsEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<FeedRateEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<FeedRateOverrideEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<MachineModeEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<MachineStateEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<MachineStatisticsEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<MagazineEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<MagazinePlaceEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<MessageEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<MessageEventInfos>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<NCProgramEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<NCSubProgramEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<RapidTraverseOverrideEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<SharedEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<SpindleLoadEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<SpindleOverrideEventInfo>(driverIdentifiers));
		lastEvents.AddRange(GetPreviousEventsOf<SpindleSpeedEventInfo>(driverIdentifiers));
		// Unlike the types above, these five kinds go through helpers that add a database fallback
		// for drivers without an event-source entry.
		lastEvents.AddRange(GetProcessingProgramRecordModelEvents(driverIdentifiers));
		lastEvents.AddRange(GetMachineStateEventModelEvents(driverIdentifiers));
		lastEvents.AddRange(GetMachineModeRecordModelEvents(driverIdentifiers));
		lastEvents.AddRange(GetMessageEventModelEvents(driverIdentifiers));
		lastEvents.AddRange(GetDownloadProgramRecordModelEvents(driverIdentifiers));

		// A driver can appear more than once, both across kinds and within one kind, because
		// GetPreviousEventsOf keeps every matching event.
		return lastEvents;
	}

	/// <summary>
	/// Returns the event-source records for the requested drivers, plus a database record for each
	/// requested driver that has none. For drivers A, B and C where the source has only A, B and C
	/// are queried; if only B has a row, the result is A's records, then B's. As an iterator, the
	/// body runs on first enumeration.
	/// </summary>
	private IEnumerable<ILighweightEventInfo> GetProcessingProgramRecordModelEvents(Guid[] driverIdentifiers)
	{
		var records = GetPreviousEventsOf<ProcessingProgramRecordModel>(driverIdentifiers).ToArray();
		// Except returns distinct values, so a driver listed twice is queried once. A driver with
		// any event-source record is not queried at all.
		var driversWithNoEvents = driverIdentifiers.Except(records.Select(lastEvent => lastEvent.DriverIdentifier)).ToArray();

		// One query is sent for each driver without an event, and each query takes that driver's
		// newest record by StartDate. The results are copied to an array so they are materialized
		// while the DB context is still open.
		var recordsFromDbView = dbContextExecutor.ExecuteRead(dbContext =>
			driversWithNoEvents
				.Select(driverIdentifier => dbContext.Session.Query.All<ProcessingProgramRecord>().Where(@record => @record.DriverIdentifier == driverIdentifier)?.OrderByDescending(@record => @record.StartDate)?.FirstOrDefault())
				.Where(@record => @record is not null)
				.Select(@record => new ProcessingProgramRecordModel(@record))
				.ToArray());

		// Database records are appended after the event-source ones; no further sorting takes
		// place.
		foreach (var lastEvent in records.Concat(recordsFromDbView))
		{
			yield return lastEvent;
		}
	}

	/// <summary>
	/// Follows the same pattern for MachineStateRecord. The newest row by StartDate is copied field
	/// by field into a MachineStateEventModel.
	/// </summary>
	private IEnumerable<ILighweightEventInfo> GetMachineStateEventModelEvents(Guid[] driverIdentifiers)
	{
		var records = GetPreviousEventsOf<MachineStateEventModel>(driverIdentifiers).ToArray();
		var driversWithNoEvents = driverIdentifiers.Except(records.Select(lastEvent => lastEvent.DriverIdentifier)).ToArray();

		var recordsFromDbView = dbContextExecutor.ExecuteRead(dbContext =>
			driversWithNoEvents
				.Select(driverIdentifier => dbContext.Session.Query.All<MachineStateRecord>().Where(@record => @record.DriverIdentifier == driverIdentifier)?.OrderByDescending(@record => @record.StartDate)?.FirstOrDefault())
				.Where(@record => @record is not null)
				.Select(@record => new MachineStateEventModel(@record.Id, @record.DriverIdentifier, @record.DriverStateIdentifier, @record.Number, @record.StartDate, @record.EndDate, @record.Type))
				.ToArray());

		foreach (var lastEvent in records.Concat(recordsFromDbView))
		{
			yield return lastEvent;
		}
	}

	/// <summary>
	/// Follows the same pattern for MachineModeRecord, newest by StartDate, with Mode as the last
	/// constructor argument.
	/// </summary>
	private IEnumerable<ILighweightEventInfo> GetMachineModeRecordModelEvents(Guid[] driverIdentifiers)
	{
		var records = GetPreviousEventsOf<MachineModeRecordModel>(driverIdentifiers).ToArray();
		var driversWithNoEvents = driverIdentifiers.Except(records.Select(lastEvent => lastEvent.DriverIdentifier)).ToArray();

		var recordsFromDbView = dbContextExecutor.ExecuteRead(dbContext =>
			driversWithNoEvents
				.Select(driverIdentifier => dbContext.Session.Query.All<MachineModeRecord>().Where(@record => @record.DriverIdentifier == driverIdentifier)?.OrderByDescending(@record => @record.StartDate)?.FirstOrDefault())
				.Where(@record => @record is not null)
				.Select(@record => new MachineModeRecordModel(@record.Id, @record.DriverIdentifier, @record.DriverStateIdentifier, @record.Number, @record.StartDate, @record.EndDate, @record.Mode))
				.ToArray());

		foreach (var lastEvent in records.Concat(recordsFromDbView))
		{
			yield return lastEvent;
		}
	}

	/// <summary>
	/// Follows the same pattern with an explicit loop. The newest MessageEvent by TimeStamp is
	/// taken for each driver lacking an event-source entry.
	/// </summary>
	private IEnumerable<ILighweightEventInfo> GetMessageEventModelEvents(Guid[] driverIdentifiers)
	{
		var records = GetPreviousEventsOf<MessageEventModel>(driverIdentifiers).ToArray();
		var driversWithNoEvents = driverIdentifiers.Except(records.Select(lastEvent => lastEvent.DriverIdentifier)).ToArray();

		var recordsFromDbView = dbContextExecutor.ExecuteRead(dbContext =>
		{
			var result = new List<MessageEventModel>();
			foreach (var driverIdentifier in driversWithNoEvents)
			{
				// When the driver has no rows, FirstOrDefault gives null, and the check below
				// leaves that driver out.
				var record = dbContext.Session.Query.All<MessageEvent>().Where(@record => @record.DriverIdentifier == driverIdentifier)?.OrderByDescending(@record => @record.TimeStamp)?.FirstOrDefault();
				if (record is not null)
				{
					result.Add(new MessageEventModel(record));
				}
			}

			return result.ToArray();
		});

		foreach (var lastEvent in records.Concat(recordsFromDbView))
		{
			yield return lastEvent;
		}
	}

	/// <summary>
	/// Follows the same pattern for DownloadProgramRecord, choosing the newest row by Timestamp.
	/// </summary>
	private IEnumerable<ILighweightEventInfo> GetDownloadProgramRecordModelEvents(Guid[] driverIdentifiers)
	{
		var records = GetPreviousEventsOf<DownloadProgramRecordModel>(driverIdentifiers).ToArray();
		var driversWithNoEvents = driverIdentifiers.Except(records.Select(lastEvent => lastEvent.DriverIdentifier)).ToArray();

		var recordsFromDbView = dbContextExecutor.ExecuteRead(dbContext =>
		{
			var result = new List<DownloadProgramRecordModel>();
			foreach (var driverIdentifier in driversWithNoEvents)
			{
				var record = dbContext.Session.Query.All<DownloadProgramRecord>().Where(@record => @record.DriverIdentifier == driverIdentifier)?.OrderByDescending(@record => @record.Timestamp)?.FirstOrDefault();
				if (record is not null)
				{
					// Timestamp fills three constructor positions. A missing linked
					// ProcessingProgramRecord or ProgramData becomes null, so such a record still
					// yields a model.
					result.Add(new DownloadProgramRecordModel(
						record.Id,
						record.Timestamp,
						record.Timestamp,
						record.DriverIdentifier,
						record.DriverStateIdentifier,
						record.Timestamp,
						record.ProgramName,
						record.ChannelId,
						record.ProgramTextCheckResult,
						record?.ProcessingProgramRecord?.Id,
						record?.ProgramData != null ? new DownloadProgramDataDto(record.ProgramData.Data, record.ProgramData.Format, record.ProgramData.Hash) : null));
				}
			}

			return result.ToArray();
		});

		foreach (var lastEvent in records.Concat(recordsFromDbView))
		{
			yield return lastEvent;
		}
	}

	/// <summary>
	/// Keeps every event of type T whose driver is in the array; Contains scans the array for each
	/// event. An empty array yields nothing, and then the fallback helpers query no drivers. The
	/// Where is deferred until a caller enumerates it.
	/// </summary>
	private IEnumerable<T> GetPreviousEventsOf<T>(Guid[] driverIdentifiers)
		where T : ILighweightEventInfo =>
		eventSource.PreviousEventsOf<T>().Where(e => driverIdentifiers.Contains(e.DriverIdentifier));
}
