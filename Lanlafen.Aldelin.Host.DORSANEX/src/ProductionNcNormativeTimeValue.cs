/*
 * Rates each confirmation record by the running NC program's normative duration against the
 * elapsed time since the previous report, which ValueQuery divides out to give a ratio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Определяет за единицу времени нормативное время изготовления произведённых деталей на НЦ в зависимости от программы
	/// </summary>
	[KpiBasicValueSource(Order = 320)]
	public class ProductionNcNormativeTimeValue : ProductionCycleValueBase
	{
		/// <summary>
		/// Example: a 2-minute normative duration for a record 4 minutes after the last gives 2/60
		/// hours, and ValueQuery's division by 4/60 yields 0.5; without a started,
		/// positive-duration interval the elapsed span is returned, so the ratio is 1.
		/// </summary>
		static double FindDuration(
			DateTimeOffset timeStamp
			, TimeSpan duration
			, ref int recentDurationIndex
			, List<Interval<TimeSpan>> programTimeDurations
			)
		{
			// Only moves forward, since ValueQuery feeds records in timestamp order; an interval
			// with no End halts the scan.
			while (recentDurationIndex < programTimeDurations.Count
				   && programTimeDurations[recentDurationIndex].End is { } programEnd
				   && programEnd < timeStamp)
				recentDurationIndex++;

			var val = programTimeDurations.ElementAtOrDefault(recentDurationIndex);
			return val is { Start: var nStart, Value: var td } && nStart <= timeStamp && td > TimeSpan.Zero
				? td.TotalHours
				: duration.TotalHours;
		}

		protected override Interval<double>[] GetValueInternal(long equipment, DateTimeOffset start, DateTimeOffset end)

		{
			var recentDurationIndex = 0;
			var programTimeDurations = ProductManufacturingNCTag.GetEquipmentControlProgramIntervals(
				equipment,
				start,
				end,
				true
				);

			var valueQuery = new ValueQuery(this, equipment, start, end);
			return valueQuery.Get((record, duration)
				=> FindDuration(record.TimeStamp, duration, ref recentDurationIndex, programTimeDurations)
			);
		}

		public ProductionNcNormativeTimeValue(IProductionConfirmDataService productionConfirmDataService)
			: base(productionConfirmDataService, "productionNcNormativeTimeValue")
		{
		}
	}
}
