/*
 * Turns one incoming server event into zero or more client events for the pipeline. HandleAsync
 * drains Handle, which runs ProcessServerEvent to register the state's field names, convert the
 * event, drop out-of-order events and insert a synthetic "Expired" event when the gap since the
 * previous event exceeds the configured period. Each result not flagged Ignore then goes through
 * ProcessClientEvent: a type-specific preparation strategy if one is registered, otherwise a
 * per-state cache that suppresses events equal to the last one forwarded. The cache and comparator
 * dictionary persist across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Contracts.Compare;
using DORSANEX.Adapter.Core.EventTransform.Prepare;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.EventManager;
using ServerEvent = Lanlafen.DORSANEX.Contracts.EventInfo;
using ClientEvent = Lanlafen.DORSANEX.EventManager.EventInfo;

namespace DORSANEX.Adapter.Core.EventTransform;

public class TransformServerEventsToClientEvents(
	IEventConverterManager eventConverterManager,
	ILastEventTimestampService lastEventTimestampService,
	IDriverStateFieldsRegistry driverStateFieldsRegistry,
	IEnumerable<IEventInfoComparator> comparators,
	IEnumerable<IPreparationStrategy> preparators,
	IOptionsMonitor<HostPipelineOptions> optionsMonitor,
	ILogger<TransformServerEventsToClientEvents> logger)
: IMessageHandler<ServerEvent, ClientEvent[]>
{
	/// <summary>
	/// Holds the last forwarded event per DriverStateIdentifier, used to detect unchanged repeats.
	/// </summary>
	internal readonly Dictionary<Guid, ClientEvent> cache = new();

	/// <summary>
	/// When several comparators share a ComparableType, the last one enumerated wins.
	/// </summary>
	private readonly Dictionary<Type, IEventInfoComparator> cachedComparators = comparators
		.GroupBy(x => x.ComparableType)
		.ToDictionary(x => x.Key,
			x => x.Last());

	private readonly Dictionary<Type, IPreparationStrategy> cachedPreparators = preparators
		.GroupBy(x => x.PreparableType)
		.ToDictionary(x => x.Key,
			x => x.Last());

	private ClientEvent BuildExpiredEvent(
		ClientEvent clientEvent,
		DateTimeOffset lastEventTimestamp,
		TimeSpan expiredPeriod)
	{
		var serverEvent = new ServerEvent
		{
			DriverIdentifier = clientEvent.DriverIdentifier,
			DriverStateIdentifier = clientEvent.DriverStateIdentifier,
			StateName = clientEvent.StateName,
			Class = clientEvent.Class,
			Number = clientEvent.Number,
			TimeStamp = lastEventTimestamp + (expiredPeriod/2),
			Error = "Expired",
			Values = [],
			Names = []
		};

		return eventConverterManager.GetEventInfo(serverEvent, clientEvent.StateName)!;
	}

	/// <summary>
	/// Runs lazily, so the registry update and timestamp update happen only as the caller
	/// enumerates.
	/// </summary>
	private IEnumerable<ClientEvent> ProcessServerEvent(ServerEvent serverEvent)
	{
		// We must get out server event immediate, that's why we have to extract the logic to distinct method.
		driverStateFieldsRegistry.AddOrUpdate(serverEvent.DriverIdentifier,
			serverEvent.DriverStateIdentifier,
			serverEvent.Names);

		// Transform server event to client event.
		var clientEvent = eventConverterManager.GetEventInfo(serverEvent, serverEvent.StateName)
				  ?? throw new InvalidCastException();

		//Does this event expired
		if (lastEventTimestampService.TryGetLastEventTimestamp(clientEvent, out var lastEventTimestamp))
		{
			if (lastEventTimestamp > clientEvent.TimeStamp)
			{
				logger.LogWarning("Out-of-order event ignored. DriverIdentifier={DriverIdentifier}, DriverStateIdentifier={DriverStateIdentifier}, Prev={Prev}, Current={Current}",
					clientEvent.DriverIdentifier,
					clientEvent.DriverStateIdentifier,
					lastEventTimestamp,
					clientEvent.TimeStamp);
				// drop this event
				yield break;
			}

			var expiredPeriod = optionsMonitor.CurrentValue.ExpiredStateDataPeriod;
			// Example: last 10:00, period 60s, current 10:02; 10:01 is earlier than 10:02, so an
			// Expired event is emitted before the current one.
			if (lastEventTimestamp + expiredPeriod < clientEvent.TimeStamp)
			{
				yield return BuildExpiredEvent(clientEvent, lastEventTimestamp.Value, expiredPeriod);
			}
		}

		// Reached only when the event was not dropped, so an out-of-order event never moves the
		// stored timestamp back.
		lastEventTimestampService.Update(clientEvent);
		yield return clientEvent;
	}

	private IEnumerable<ClientEvent> ProcessClientEvent(ClientEvent clientEvent)
	{
		// A registered preparator takes over completely and bypasses the duplicate-suppression
		// cache.
		if (cachedPreparators.TryGetValue(clientEvent.GetType(), out var preparator))
		{
			return preparator.Prepare(clientEvent);
		}

		if (cache.TryGetValue(clientEvent.DriverStateIdentifier, out var previousEvent))
		{
			if (!AreEqual(previousEvent, clientEvent))
			{
				cache[clientEvent.DriverStateIdentifier] = clientEvent;
				return [clientEvent];
			}
		}
		else
		{
			cache[clientEvent.DriverStateIdentifier] = clientEvent;
			return [clientEvent];
		}

		// The event equals the cached one, so nothing is forwarded and the cache keeps the earlier
		// instance.
		return [];
	}

	private bool AreEqual(ClientEvent previousEvent, ClientEvent newEvent)
	{
		var type = previousEvent.GetType();
		if (!cachedComparators.TryGetValue(type, out var comparator))
		{
			// With no registered comparator for this runtime type, a generic EventInfoComparator
			// is built once and cached for later calls.
			comparator = (IEventInfoComparator)Activator.CreateInstance(typeof(EventInfoComparator<>).MakeGenericType(previousEvent.GetType()))!;

			cachedComparators.Add(type, comparator);
		}

		return comparator.AreEqual(previousEvent, newEvent);
	}

	private IEnumerable<ClientEvent> Handle(ServerEvent serverEvent)
	{
		var initialClientEvents = ProcessServerEvent(serverEvent);
		foreach (var initialClientEvent in initialClientEvents)
		{
			// if the event must be ignored, just skip it
			if(initialClientEvent.Ignore)
				continue;
			
			var preparedClientEvents = ProcessClientEvent(initialClientEvent);
			foreach (var preparedClientEvent in preparedClientEvents)
				yield return preparedClientEvent;
		}
	}

	public Task<ClientEvent[]> HandleAsync(ServerEvent serverEvent)
	{
		// ToArray forces the lazy pipeline to run fully and synchronously before the completed
		// task is returned.
		return Task.FromResult(Handle(serverEvent).ToArray());
	}
}
