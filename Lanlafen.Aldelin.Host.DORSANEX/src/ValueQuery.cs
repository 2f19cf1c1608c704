using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Основополагающий класс для определения значений по распределителям, расстояния до отправки подтверждения
	/// и при наличии программ определение события "начало производства" для вычисления значений в браслетах
	/// </summary>
	public class ValueQuery
	{
		/// <summary>
		/// Lower bound on a record's interval, so the rate never divides by zero.
		/// </summary>
		private static readonly TimeSpan MinimalDuration = TimeSpan.FromSeconds(1);
		private readonly DateTimeOffset start;
		private readonly DateTimeOffset end;
		private readonly IQueryable<ProductionConfirmRecord> productionRecordsQuery;
		/// <summary>
		/// The window is extended to the first record after end, so a record whose interval
		/// straddles end is still counted.
		/// </summary>
		private readonly DateTimeOffset endForQueries;
		private readonly List<Interval<TimeSpan>> productionIntervals;
		private int productionIntervalIndex;
		private DateTimeOffset? previousTimestamp;

		/// <summary>
		/// Records must be sorted by time, because interval matching advances only forward.
		/// </summary>
		private ProductionConfirmRecord[] GetRelatedProductRecords() =>
			productionRecordsQuery.Where(record => start <= record.TimeStamp && record.TimeStamp <= endForQueries)
							.OrderBy(record => record.TimeStamp)
							.ToArray();

		/// <summary>
		/// Advances past program intervals that ended before the record. A record less than a
		/// second after an interval's end stays with it unless the next interval starts even
		/// closer. An open interval stops the scan.
		/// </summary>
		private DateTimeOffset? MoveToInclusiveProductionInterval(DateTimeOffset recordTimeStamp)
		{
			while (productionIntervalIndex < productionIntervals.Count)
			{
				if (productionIntervals[productionIntervalIndex].End == null)
					break;

				var delta = recordTimeStamp - productionIntervals[productionIntervalIndex].End!.Value;
				if (delta < TimeSpan.Zero
				 || delta < MinimalDuration 
				 && (productionIntervalIndex >= productionIntervals.Count - 1
					|| productionIntervals[productionIntervalIndex + 1].Start - recordTimeStamp > delta))
					break;

				productionIntervalIndex++;
			}
			return productionIntervals.ElementAtOrDefault(productionIntervalIndex)?.Start;
		}

		/// <summary>
		/// Chooses the start point of the current record's interval, preferring the program start
		/// over an older record so idle time between programs is not counted.
		/// </summary>
		private void AdjustRecentProductionStartEvent(DateTimeOffset recordTimeStamp, DateTimeOffset? currentProductionIntervalStart)
		{
			if (previousTimestamp == null) //only on the first matching record
				previousTimestamp = currentProductionIntervalStart is { } cpis && cpis < recordTimeStamp
					? productionIntervals[productionIntervalIndex].Start
					: recordTimeStamp - MinimalDuration;
			else if (recordTimeStamp < currentProductionIntervalStart) //the record was reported before production interval had been started
				//simulate that production activity have started minimal time ago
				previousTimestamp = recordTimeStamp - MinimalDuration;
			else if (previousTimestamp is { } pt && currentProductionIntervalStart is { } cis && pt < cis) //previous record is so far away that it definitely belongs to another production interval
				previousTimestamp = currentProductionIntervalStart; //reset
		}

		private IEnumerable<Interval<double>> GenerateResult(
			Func<ProductionConfirmRecord, TimeSpan, double> getValueForRecord
		)
		{
			foreach (var record in GetRelatedProductRecords())
			{
				var recordTimeStamp = record.TimeStamp;
				var currentProductionIntervalStart = MoveToInclusiveProductionInterval(recordTimeStamp);
				AdjustRecentProductionStartEvent(recordTimeStamp, currentProductionIntervalStart);
				// previousTimestamp is never null here, because the first record always sets it in
				// AdjustRecentProductionStartEvent.
				var timeDeltaFromLastReport = recordTimeStamp - previousTimestamp!.Value;
				if (timeDeltaFromLastReport < MinimalDuration)
					timeDeltaFromLastReport = MinimalDuration; //prevent delay measurement equal to zero

				var value = getValueForRecord(record, timeDeltaFromLastReport);
				// The value becomes a rate over the gap, e.g. 3 parts over 30 minutes gives 6 per
				// hour.
				yield return new Interval<double>(
						recordTimeStamp - timeDeltaFromLastReport,
						recordTimeStamp,
						value / timeDeltaFromLastReport.TotalHours
					);
				// The next record measures from this one.
				previousTimestamp = recordTimeStamp;
			}
		}

		public Interval<double>[] Get(Func<ProductionConfirmRecord, TimeSpan, double> getValueForRecord) =>
			GenerateResult(getValueForRecord).FillNa(0, start).Cut(start, end).ToArray();

		public ValueQuery(ProductionCycleValueBase parent, long equipment, DateTimeOffset start, DateTimeOffset end)
		{
			this.start = start;
			this.end = end;
			productionRecordsQuery = parent.GetProductionRecords(equipment);
			// The first record after end, if any, closes the last interval inside the window.
			var lastRecordAfter = productionRecordsQuery
								.Where(record => end < record.TimeStamp)
								.OrderBy(record => record.TimeStamp)
								.FirstOrDefault();
			endForQueries = lastRecordAfter?.TimeStamp ?? end;
			productionIntervals = ProductManufacturingNCTag.GetEquipmentControlProgramIntervals(
											equipment, 
											start, 
											endForQueries,
											false
											);
			// The first program starting at or after endForQueries is appended so records near the
			// end can match it.
			var nextOrLastInterval = ProductManufacturingNCTag.GetEquipmentControlProgramIntervals(
										equipment,
										endForQueries,
										DateTimeOffset.MaxValue,
										false
										)
									.FirstOrDefault();
			if (nextOrLastInterval is not null)
			{
				var intervalStart = nextOrLastInterval.Start;
				if (
					///это прогон программы (часть ее) в режиме "холостого хода".
					///в этот интервал времени запись производства будет присутствовать, как последняя запись предыдущего интервала,
					///однако, при движении на быстрых передачах мы хотим видеть такие промежутки, как их отсутствие
					///
					/// попадание в интервал не проверяется, так как в режиме холостого хода изделия не производится, 
					/// следовательно, нет и записи для попадания)
					!(
						productionIntervals.LastOrDefault()?.Start == intervalStart
						)
				)
				{
					productionIntervals.Add(nextOrLastInterval);
				}
			}

			// The earliest program interval starting before start is the fallback start for the
			// first record.
			var firstInterval = productionIntervals.FirstOrDefault(rec => rec.Start < start);
			var lastRecordBefore = productionRecordsQuery
								.Where(record => record.TimeStamp < start)
								.OrderByDescending(record => record.TimeStamp)
								.FirstOrDefault();

			// If the previous record is older than that program start, the program start is used;
			// otherwise the previous record is.
			previousTimestamp = lastRecordBefore?.TimeStamp < firstInterval?.Start
				? firstInterval?.Start
				: lastRecordBefore is not null ? lastRecordBefore.TimeStamp : firstInterval?.Start;
		}
	}
}
