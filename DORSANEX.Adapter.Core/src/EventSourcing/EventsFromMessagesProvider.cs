/*
 * Builds the starting set of events from stored message records that have no end timestamp yet,
 * turning each into a MessageEventInfo. The query runs inside the system session executor's
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace DORSANEX.Adapter.Core.EventSourcing;

/// <summary>
/// Fetch events from existing unfinished messages
/// </summary>
public class EventsFromMessagesProvider : IEventSourceEventsProvider
{
	private readonly ISystemSessionExecutor systemSessionExecutor;

	/// <inheritdoc />
	public EventInfo[] GetExistingEvents()
	{
		var initialEventInfos = new List<EventInfo>();
		systemSessionExecutor.Execute(() =>
		{
			// Only records whose EndTimeStamp is null are taken, so messages that have already
			// ended produce no event.
			foreach (var me in Query.All<MessageEvent>().Where(me => me.EndTimeStamp == null))
			{
				// The error argument is always null here. Category, text, code and type are copied
				// from the record.
				var messageEvent = new MessageEventInfo(me.DriverIdentifier, me.DriverStateIdentifier, me.TimeStamp, me.Class, me.Number, null)
					{
						Category = me.Category,
						Text = me.Text,
						Code = me.Code,
						Type = me.Type,
				};
				initialEventInfos.Add(messageEvent);
			}
		});
		return initialEventInfos.ToArray();
	}

	/// <inheritdoc />
	public EventsFromMessagesProvider(ISystemSessionExecutor systemSessionExecutor)
	{
		this.systemSessionExecutor = systemSessionExecutor;
	}
}
