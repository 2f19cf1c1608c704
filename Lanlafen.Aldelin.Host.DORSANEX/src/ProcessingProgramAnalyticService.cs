/*
 * Builds per-program duration data for processing-program records. Records are grouped by the
 * program name looked up from their machine mode's program id. Each group gets its total seconds
 * plus duration-weighted efficiency, quality and an integral score of 0.6 × rounded efficiency +
 * 0.4 × quality; for example, 100 s at efficiency 80 and 300 s at 40 weigh to (8000 + 12000) / 400
 * = 50. Time that no group covers becomes a no-program entry, and percentages are then attached to
 * every entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanlafen.Orm;
using Resources = Lanlafen.Aldelin.Host.Localization.Resources;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public partial class ProcessingProgramAnalyticService
	{
		public List<ProgramDurationSummaryModel> GetDiagramData<T>(IEnumerable<T> models)
			where T : ProcessingProgramRecordModel
		{
			// The input is materialised once because it is enumerated several times.
			var stateEvents = models as T[] ?? models.ToArray();
			var idNames = GetProcessingModeNames(stateEvents);
			// Models whose program id is not in the name map (a null id, or an id of 0 removed
			// below) are skipped, so their time is counted as unassigned.
			var eventsSummary = stateEvents
				.Where(x => x.EventEndTime.HasValue || x.EventStartTime < Registrar.AlternativeEndDate)
				.Where(m => idNames.ContainsKey(m.MachineModeRecord.ProcessingProgramId.GetValueOrDefault()))
				.GroupBy(m => idNames[m.MachineModeRecord.ProcessingProgramId.Value])
				.Select(m => new ProgramDurationSummaryModel(
					m.Sum(x => (int)(x.EventEndTime.GetValueOrDefault(Registrar.AlternativeEndDate) - x.StartDate).TotalSeconds),
					m.Sum(x => Math.Round(x.Metrics?.Efficiency ?? 0) * (int)(x.EventEndTime.GetValueOrDefault(Registrar.AlternativeEndDate) - x.StartDate).TotalSeconds) / m.Sum(x => (int)(x.EventEndTime.GetValueOrDefault(Registrar.AlternativeEndDate) - x.StartDate).TotalSeconds),
					m.Sum(x => Math.Round(x.Metrics?.Quality ?? 0) * (int)(x.EventEndTime.GetValueOrDefault(Registrar.AlternativeEndDate) - x.StartDate).TotalSeconds) / m.Sum(x => (int)(x.EventEndTime.GetValueOrDefault(Registrar.AlternativeEndDate) - x.StartDate).TotalSeconds),
					m.Sum(x => Math.Round(x.Metrics?.Efficiency ?? 0) * 0.6 * (int)(x.EventEndTime.GetValueOrDefault(Registrar.AlternativeEndDate) - x.StartDate).TotalSeconds + (x.Metrics?.Quality ?? 0) * 0.4 * (int)(x.EventEndTime.GetValueOrDefault(Registrar.AlternativeEndDate) - x.StartDate).TotalSeconds) / m.Sum(x => (int)(x.EventEndTime.GetValueOrDefault(Registrar.AlternativeEndDate) - x.StartDate).TotalSeconds),
					m.Key
				))
				.OrderByDescending(x => x.EllapsedTicks)
				.ToList();

			// An empty input makes Min throw, so at least one record is required.
			var actualBeginTime = stateEvents.Min(ev => ev.StartDate);
			var actualEndTime = stateEvents.Max(ev => ev.EventEndTime ?? TimeClock.Instance.Now);

			var totalTime = (actualEndTime - actualBeginTime).TotalSeconds;
			var totalTicks = eventsSummary.Sum(x => x.EllapsedTicks);
			// Example: a 600 s overall span with grouped records totalling 450 s leaves 150 s for
			// the no-program entry; a remainder under one second adds nothing.
			var otherTime = totalTime - totalTicks;
			if (otherTime >= 1)
			{
				var noProgramName = Localization.Resources.NoProgram;
				eventsSummary.Add(new ProgramDurationSummaryModel((int)otherTime, 0, 0, 0, noProgramName));
			}

			// Each percentage is truncated to an integer share of
			// ProgramDurationSummaryModel.Total(eventsSummary), so the parts can add up to less
			// than 100.
			return eventsSummary
				.Select(m => new ProgramDurationSummaryModel(m.EllapsedTicks, m.Efficiency, m.Quality, m.Integral, m.ProgramName)
				{
					Percentage = (int)Math.Truncate((float)m.EllapsedTicks / ProgramDurationSummaryModel.Total(eventsSummary) * 100),
				})
				.ToList();
		}

		private Dictionary<long, string> GetProcessingModeNames<T>(IEnumerable<T> stateEvents)
			where T : ProcessingProgramRecordModel
		{
			// Null program ids fall to 0, and when one id appears with several names the first
			// name seen is kept.
			var everythingIsAwesome = stateEvents
				.Select(
					m => new
					{
						p = m.MachineModeRecord.ProcessingProgramId.GetValueOrDefault(),
						m.MachineModeRecord.ProcessingProgramName
					}
				)
				.GroupBy(m => m.p)
				.ToDictionary(m => m.Key, models => models.First().ProcessingProgramName);
			// Id 0 stands for records without a program and is dropped from the map.
			if (everythingIsAwesome.ContainsKey(0))
			{
				everythingIsAwesome.Remove(0);
			}

			var result = everythingIsAwesome
				.ToDictionary(item => item.Key, item => item.Value);

			if (result.Count > 0)
			{
				return result;
			}
			if (everythingIsAwesome.ContainsKey(0))
			{
				result.Add(0, Resources.NoProgram);
			}

			return result;
		}
	}
}
