/*
 * Builds duration-chart data for event-log models. Each event's duration in seconds is summed per
 * event name, and time in the overall span that no entry covers becomes an extra other-state
 * entry. Each entry then gets a percentage and an equal-share expectation. GetEventNames supplies
 * the map from event-log id to display name that the grouping depends on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public partial class EventLogDiagramManager
	{
		/// <summary>
		/// Для вычисления длительности события, если их весь интервал запроса
		/// <param name="models">Коллекция событий</param>
		/// <typeparam name="T">Тип коллекции событий</typeparam>
		/// </summary>
		public List<EventLogDurationSummaryModel> GetDiagramData<T>(IEnumerable<T> models) where T : EventLogBaseAbstractModel
		{
			// The input is materialised once because it is enumerated several times below.
			var stateEvents = models as T[] ?? models.ToArray();

			// Open events are treated as ending at this moment, and open events starting after it
			// are filtered out.
			var alternativeEndDate = TimeClock.Instance.Now;

			var idNames = GetEventNames(stateEvents);

			var eventsSummary = stateEvents
				.Where(x => x.EndDate.HasValue || x.StartDate < alternativeEndDate)
				.GroupBy(m => idNames[m.EventLog.Id])
				.Select(m => (name: m.Key, timeSpan: m.Sum(x => (x.EndDate.GetValueOrDefault(alternativeEndDate) - x.StartDate).TotalSeconds)))
				.OrderByDescending(x => x.timeSpan)
				.Select(m => new EventLogDurationSummaryModel((int)m.timeSpan, m.name))
				.ToList();

			// An empty input makes Min throw, so at least one event is required.
			var actualBeginTime = stateEvents.Min(ev => ev.StartDate);
			var actualEndTime = stateEvents.Max(ev => ev.EndDate ?? TimeClock.Instance.Now);

			var totalTime = (actualEndTime - actualBeginTime).TotalSeconds;

			var totalTicks = eventsSummary.Sum(x => x.EllapsedTicks);
			// Example: events spanning 60 s whose named durations add up to 40 s leave 20 s, which
			// is added below as the other-state entry; a remainder under one second is dropped.
			var otherTime = totalTime - totalTicks;

			if (otherTime >= 1)
			{
				eventsSummary.Add(new EventLogDurationSummaryModel((int)otherTime, Resources.OtherStateName));
			}

			// Gives each entry an equal share, truncated: three entries give truncate(33.33) = 33.
			var expectation = Math.Truncate((float)1 / eventsSummary.Count * 100);

			return eventsSummary
				.Select(m => new EventLogDurationSummaryModel(m.EllapsedTicks, m.EventName)
				{
					Percentage = (int)Math.Truncate((float)m.EllapsedTicks / EventLogDurationSummaryModel.Total(eventsSummary) * 100),
					Expectation = (int)expectation
				})
				.ToList();
		}

		/// <summary>
		/// Получить словарь идентификаторов событий и их названий. 
		/// </summary>
		/// <typeparam name="T">Тип элементов событий списка ошибок</typeparam>
		/// <param name="stateEvents"></param>
		/// <returns></returns>
		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		private Dictionary<long, string> GetEventNames<T>(IEnumerable<T> stateEvents)
			where T : EventLogBaseAbstractModel
		{
			if (!stateEvents.Any())
			{
				return new Dictionary<long, string>();
			}

			// Pairs each model's EventLogId string with its name from GetEventName, and the
			// dictionary below keeps the first name for each id.
			var groupedModels = stateEvents
				.Select(m => new Tuple<string, string>(m.EventLogId, GetEventName(m)))
				.GroupBy(m => m.Item1);

			var eventNames = stateEvents.Select(e => new KeyValuePair<long, string>(e.EventLog.Id, e.EventLog.Name)).Distinct().ToList();

			// Maps each event-log Id to a name by matching EventLog.Name against a model's
			// EventLogId string.
			return groupedModels
				.ToDictionary(models => models.First().Item1, models => models.First().Item2)
				.SelectMany(m => eventNames.Where(e => e.Value == m.Key).Select(e => new { id = e.Key, message = m.Value }))
				.ToDictionary(item => item.id, item => item.message);
		}
	}
}
