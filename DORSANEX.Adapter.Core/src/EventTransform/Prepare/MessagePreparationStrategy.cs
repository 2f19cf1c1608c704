/*
 * Turns each incoming batch of messages for one driver, device class and number into change
 * events. Messages new to that batch are emitted as copies, and messages that disappeared since
 * the previous batch are emitted with their end time set to the batch timestamp. The messages
 * currently known for each pack are held in a dictionary. It is filled lazily from the message
 * handler state on first use and updated on every Prepare call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.EventManager;
using DORSANEX.Adapter.Core.EventLogging;

namespace DORSANEX.Adapter.Core.EventTransform.Prepare;

/// <summary>
/// Message preparation strategy
/// </summary>
public class MessagePreparationStrategy : PreparationStrategy<MessageEventInfos>
{
	/// <summary>
	/// Current messages
	/// </summary>
	private Dictionary<MessagePackKey, Dictionary<MessageEventKey, MessageEventInfo>> CurrentMessages;
	private readonly DORSANEX.Core.DependencyInjection.IInScopeExecutor<DORSANEX.Core.Pipeline.Messages.IMessageHandlerStateFactory<DORSANEX.Adapter.Core.EventLogging.MessageEventsState>> messageStateFactory;

	private MessageEventInfo CloneMessageEvent(MessageEventInfo source)
	{
		return new MessageEventInfo(source.DriverIdentifier, source.DriverStateIdentifier, source.TimeStamp, source.Class, source.Number, source.Error) {
			MessageIdentifier = source.MessageIdentifier,
			Type = source.Type, 
			Code = source.Code, 
			Text = source.Text,
			Category = source.Category};
	}
	private IEnumerable<MessageEventInfo> Flatten(MessagePack pack)
	{
		InitializeIfRequired();
		// Messages in a batch with equal MessageEventKey collapse into one entry, keeping the
		// first.
		var keyValues = pack.Messages
			.GroupBy(x => new MessageEventKey(x))
			.ToDictionary(x => x.Key, x => x.First());
		// For the first batch of a pack key, all its messages become current and are returned as
		// clones, with none marked ended.
		if (!CurrentMessages.TryGetValue(pack.Key, out var currentMessages))
		{
			CurrentMessages.Add(pack.Key, keyValues);
			return keyValues.Values.Select(CloneMessageEvent);
		}

		// ToList materializes the result before removal, because removing from the dictionary
		// while the query enumerates it would throw.
		var removed = currentMessages
			.Where(x => !keyValues.ContainsKey(x.Key))
			.ToList();
		removed.ForEach(x =>
		{
			currentMessages.Remove(x.Key);
			// The stored instance itself receives the end time and is returned as is, not cloned.
			x.Value.EventEndTime = pack.TimeStamp;
		});
		var added = keyValues
			.Where(x => !currentMessages.ContainsKey(x.Key))
			.ToList();
		added.ForEach(x => { currentMessages.Add(x.Key, x.Value); });
		// Example: with A and B current and a batch of B and C, A is returned with its end time, C
		// is returned as a clone, and B yields nothing.
		return removed.Select(x => x.Value).Concat(added.Select(x => CloneMessageEvent(x.Value)));
	}

	/// <summary>
	/// Lazy initialization of current messages if required
	/// </summary>
	private void InitializeIfRequired()
	{
		if (CurrentMessages != null)
			return;
		// This runs once, because CurrentMessages stays non-null afterwards. Entries are grouped
		// by driver, class and number, matching the keys built from incoming batches, and EventId
		// becomes the DriverStateIdentifier.
		CurrentMessages = messageStateFactory.ExecuteRead(x => x.Build(null))
			.CurrentMessages
			.GroupBy(x => new MessagePackKey(x.Value.DriverId, x.Value.Class, x.Value.Number))
			.ToDictionary(x => x.Key, x => x.ToDictionary(v => v.Key, v =>
			{
				return new MessageEventInfo(v.Value.DriverId, v.Value.EventId, v.Value.TimeStamp, v.Value.Class,
						v.Value.Number, null) {
					Category = v.Value.Category,
					Text = v.Value.Text,
					Code = v.Value.Code,
					Type = v.Value.Type
				};
			}));
	}
	public override IEnumerable<MessageEventInfo> Prepare(MessageEventInfos sourceEvent)
	{
		return Flatten(new MessagePack(sourceEvent));
	}

	public MessagePreparationStrategy(DORSANEX.Core.DependencyInjection.IInScopeExecutor<DORSANEX.Core.Pipeline.Messages.IMessageHandlerStateFactory<DORSANEX.Adapter.Core.EventLogging.MessageEventsState>> messageStateFactory)
	{
		this.messageStateFactory = messageStateFactory;
	}

	/// <summary>
	/// A record has value equality, so two keys built from the same driver, class and number find
	/// the same dictionary entry.
	/// </summary>
	private record MessagePackKey(
		Guid DriverId,
		Lanlafen.DORSANEX.Contracts.DriverDeviceClass DeviceClass,
		int DeviceNumber);

	private class MessagePack
	{
		public MessageEventInfo[] Messages { get; }
		public MessagePackKey Key { get; }
		public DateTimeOffset TimeStamp { get; }

		public MessagePack(MessageEventInfos sourceEvent)
		{
			Messages = sourceEvent.Messages;
			TimeStamp = sourceEvent.TimeStamp;
			Key = new MessagePackKey(sourceEvent.DriverIdentifier, sourceEvent.Class, sourceEvent.Number);
		}
	}
}
