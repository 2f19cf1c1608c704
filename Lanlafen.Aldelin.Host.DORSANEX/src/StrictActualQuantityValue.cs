using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Turns job outputs into hourly rates spread over the running periods that produced them.
    /// </summary>
    internal abstract class StrictActualQuantityValue : KpiBasicValueSource
    {
        protected abstract double GetQuantity(QuantityField q);

		public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
		{
			// Only outputs at or after start count, and they are sorted by time so they are bound
			// to run periods chronologically.
			var outputs = ActualProductionJobsOnEquipmentCrossed(equipment, start, end)
				.SelectMany(j => j.JobOutputs)
				.Where(jo => jo.Timestamp >= start)
				.OrderBy(jo => jo.Timestamp)
				.ToArray();

			// Only periods with Running status can receive output; they are sorted by start so the
			// searches below see them in time order.
			var runPeriods = ActualProductionJobsOnEquipmentCrossed(equipment, start, end)
				.Join(Lanlafen.Orm.Query.All<JobRunPeriod>(), j => j, rp => rp.Job, (j, rp) => rp)
				.Where(rp => rp.Status == RunPeriodStatus.Running)
				.OrderBy(rp => rp.Start)
				.ToList();

			var outputMap = new Dictionary<JobRunPeriod, List<OperatorEquipmentJobOutput>>();

			var multipleMatchRunPeriodsMap = new Dictionary<OperatorEquipmentJobOutput, JobRunPeriod[]>();

			foreach (var output in outputs)
			{
				var runPeriod = runPeriods
					.FirstOrDefault(rp => rp.Start <= output.Timestamp && rp.End > output.Timestamp);

				// Newest first, stopping at the first period that already holds an output, so only
				// trailing unbound periods become candidates.
				JobRunPeriod[] matchingRunPeriods = runPeriods.Where(p => p.Start <= output.Timestamp) // find all run periods started before the output
					.OrderByDescending(p => p.Start)
					.TakeWhile(p => !outputMap.ContainsKey(p)) // take latest run periods with no output bound to them yet
					.ToArray();

				// An output that has unbound candidate periods is deferred and shared across them
				// in the group pass below.
				if (matchingRunPeriods.Length > 0)
				{
					multipleMatchRunPeriodsMap.Add(output, matchingRunPeriods);
					continue;
				}

				// With no unbound candidate, the output joins the first period in start order that
				// began at or before it; an output before every period has none and is skipped.
				runPeriod = runPeriods
					.FirstOrDefault(rp => rp.Start <= output.Timestamp);

				if (runPeriod == null)
					continue;

				if (!outputMap.TryGetValue(runPeriod, out var map))
				{
					map = new List<OperatorEquipmentJobOutput>();
					outputMap.Add(runPeriod, map);
				}

				map.Add(output);
			}

			List<Interval<double>> result = new List<Interval<double>>();

			foreach (var runPeriod in outputMap.Keys) 
			{
				if (outputMap.TryGetValue(runPeriod, out var map))
				{
					// remove run periods that have at least one bound output
					runPeriods.Remove(runPeriod);

					// Quantity per hour over the whole period: for example, 30 parts over a 0.5 h
					// period gives 60.
					var speed = (double)map.Sum(v => GetQuantity(v.Quantity)) / (runPeriod.End.Value - runPeriod.Start).TotalHours;
					result.Add(new Interval<double>(runPeriod.Start, runPeriod.End, speed));
				}
			}

			// Deferred outputs are grouped by their newest candidate period and handled in start
			// order.
			var groups = multipleMatchRunPeriodsMap.GroupBy(i => i.Value.First()).OrderBy(g => g.Key.Start).ToArray();

			var prevRunPeriods = Array.Empty<JobRunPeriod>();
			var historyUpdateTime = end;
			foreach (var g in groups)
			{
				// Periods already emitted by an earlier group are excluded, so no period gets two
				// intervals.
				var matchingRunPeriodsForGroup = g.SelectMany(gr => gr.Value).Distinct().Except(prevRunPeriods).ToArray();

				// A still-open period stops processing, and history is filled only up to its
				// start.
				if (matchingRunPeriodsForGroup.Any(p => !p.End.HasValue))
				{
					historyUpdateTime = matchingRunPeriodsForGroup.First().Start;
					break;
				}					
				// calculate average speed in the mathicng sub-intervals
				var averageDuration = matchingRunPeriodsForGroup.Select(p => p.End.Value - p.Start).Sum().TotalHours;
				var speed = (double)g.Sum(gr => GetQuantity(gr.Key.Quantity)) / averageDuration;

				// create intervals from matching run periods
				foreach (var p in matchingRunPeriodsForGroup)
				{
					result.Add(new Interval<double>(p.Start, p.End, speed));
				}

				prevRunPeriods = prevRunPeriods.Concat(matchingRunPeriodsForGroup).ToArray();

				var intervalEnd = matchingRunPeriodsForGroup.Max(p => p.End.Value);
			}

			// Fill missing historic data
			if (!result.Any())
				return result.FillNa(0, start, historyUpdateTime).ToArray();

			return result.OrderBy(p => p.Start).FillNa(0, start, historyUpdateTime).ToArray();
		}

        protected StrictActualQuantityValue(string name) : base(name) { }
    }
}
