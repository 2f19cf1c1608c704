/*
 * Splits a date range into consecutive segments of a chosen analytic step, from minute to quarter,
 * and computes the segment that follows a given segment end. Each step maps to a PeriodStrategy:
 * Init aligns a date back to the step boundary, Increment gives a segment end from its start, and
 * NextPeriodStart gives the following boundary. Two tables are kept, one whose segment ends are
 * the last instant of the unit (withEndInterval) and one whose ends equal the next segment's
 * start.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Core.DO;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class PeriodService
	{
		/// <summary>
		/// Measured in hours, so 0.01 is 36 seconds. A remainder of that size or smaller at the end
		/// of the range produces no further segment.
		/// </summary>
		const double Delta = 0.01;

		/// <summary>
		/// Increment here returns the end of the unit, such as EndOfHour, so a segment closes on
		/// its last instant and does not run up to the next start.
		/// </summary>
		private static readonly Dictionary<AnalyticSubperiodType, PeriodStrategy> periodStrategiesWithEndInterval = new() {
			{
				AnalyticSubperiodType.Hour, 
				new PeriodStrategy(
					x => x.EndOfHour(), 
					x => x.StartOfHour(), 
					x => x.AddHours(1).StartOfHour())
			},
			{
				AnalyticSubperiodType.Day, 
				new PeriodStrategy(
					x => x.EndOfDay(),
					x => x.StartOfDay(),
					x => x.AddDays(1).StartOfHour())
			},
			{
				AnalyticSubperiodType.Minute,
				new PeriodStrategy(
					x => x.EndOfMinute(),
					x => x.StartOfMinute(),
					x => x.AddMinutes(1).StartOfHour())
			},
			{
				AnalyticSubperiodType.Month,
				new PeriodStrategy(
					x => x.EndOfMonth(),
					x => x.StartOfMonth(),
					x => x.AddMonths(1).StartOfHour())
			},
			{
				AnalyticSubperiodType.Week,
				new PeriodStrategy(
					x => x.EndOfWeek(),
					x => x.StartOfWeek(),
					x => x.AddDays(7).StartOfHour())
			},
			{
				AnalyticSubperiodType.Quarter,
				new PeriodStrategy(
					x => x.AddMonths(2).EndOfMonth(),
					x => x.StartOfMonth(),
					x => x.AddMonths(3).StartOfHour())
			},
			{
				AnalyticSubperiodType.FifteenMinutes,
				new PeriodStrategy(
					x => x.AddMinutes(14).EndOfMinute(),
					x => x.StartOfMinute(),
					x => x.AddMinutes(15).StartOfHour())
			},
			{
				AnalyticSubperiodType.FiveMinutes,
				new PeriodStrategy(
					x => x.AddMinutes(4).EndOfMinute(),
					x => x.StartOfMinute(),
					x => x.AddMinutes(5).StartOfHour())
			}
		};

		/// <summary>
		/// Increment adds one full step length, so segments are half-open and each end equals the
		/// following segment's start.
		/// </summary>
		private static readonly Dictionary<AnalyticSubperiodType, PeriodStrategy> periodStrategies = new() {
			{
				AnalyticSubperiodType.Hour,
				new PeriodStrategy(
					x => x.AddHours(1),
					x => x.StartOfHour(),
					x => x.AddHours(1).StartOfHour())
			},
			{
				AnalyticSubperiodType.Day,
				new PeriodStrategy(
					x => x.AddDays(1),
					x => x.StartOfDay(),
					x => x.AddDays(1).StartOfDay())
			},
			{
				AnalyticSubperiodType.Minute,
				new PeriodStrategy(
					x => x.AddMinutes(1),
					x => x.StartOfMinute(),
					x => x.AddMinutes(1).StartOfMinute())
			},
			{
				AnalyticSubperiodType.Month,
				new PeriodStrategy(
					x => x.AddMonths(1),
					x => x.StartOfMonth(),
					x => x.AddMonths(1).StartOfMonth())
			},
			{
				AnalyticSubperiodType.Week,
				new PeriodStrategy(
					x => x.AddDays(7),
					x => x.StartOfWeek(),
					x => x.AddDays(7).StartOfWeek())
			},
			{
				AnalyticSubperiodType.Quarter,
				new PeriodStrategy(
					x => x.AddMonths(3),
					x => x.StartOfMonth(),
					x => x.AddMonths(1).StartOfMonth())
			},
			{
				AnalyticSubperiodType.FifteenMinutes,
				new PeriodStrategy(
					x => x.AddMinutes(15),
					x => x.StartOfMinute(),
					x => x.AddMinutes(1).StartOfMinute())
			},
			{
				AnalyticSubperiodType.FiveMinutes,
				new PeriodStrategy(
					x => x.AddMinutes(5),
					x => x.StartOfMinute(),
					x => x.AddMinutes(1).StartOfMinute())
			},
		};

		private PeriodStrategy GetPeriodStrategy(AnalyticSubperiodType stepPeriod, bool withEndInterval = false)
		{
			// The step must exist in both tables, even though only one is returned. Otherwise an
			// InvalidOperationException is thrown.
			if (!periodStrategies.TryGetValue(stepPeriod, out var strategy) 
			    || !periodStrategiesWithEndInterval.TryGetValue(stepPeriod, out var strategyWithEndInterval)) 
				throw new InvalidOperationException($"Invalid step period: {stepPeriod}");

			return !withEndInterval ? strategy : strategyWithEndInterval;
		}

		public IEnumerable<DateTimeSegment> SplitPeriod(DateTimeOffset begDate, DateTimeOffset endDate,
			AnalyticSubperiodType splitStep, bool withEndInterval = false)
		{
			// A begin after the end yields nothing. Equal dates also yield nothing, because the
			// loop condition 0 > Delta is false.
			if (begDate > endDate) 
				yield break;
			var periodStrategy = GetPeriodStrategy(splitStep, withEndInterval);
			var periodBegin = begDate;
			var firstSegmentEnd = periodStrategy.Init(begDate);
			// If Init moves begDate back to an earlier boundary, the first segment is partial. For
			// Hour without end interval, a begin of 10:20 aligns to 10:00, so the first segment is
			// 10:20–11:00, capped at endDate.
			if (firstSegmentEnd < periodBegin) {
				var endTime = DateTimeOffsetExtensions.Min(endDate, periodStrategy.Increment(firstSegmentEnd));
				yield return new DateTimeSegment(periodBegin, endTime);
				// In end-interval mode the next start is the end shifted by
				// DateTimeOffsetExtensions.endOfInterval; otherwise it is the end itself.
				periodBegin = withEndInterval ? endTime.Add(-DateTimeOffsetExtensions.endOfInterval) : endTime;
			}

			// Each segment is clipped to endDate. If the range ends 30 seconds after a boundary,
			// that remainder is about 0.008 hours, below Delta, so no extra segment is produced.
			while ((endDate - periodBegin).TotalHours > Delta) {
				var endTime = DateTimeOffsetExtensions.Min(endDate, periodStrategy.Increment(periodBegin));
				yield return new DateTimeSegment(periodBegin, endTime);
				periodBegin = withEndInterval ? endTime.Add(-DateTimeOffsetExtensions.endOfInterval) : endTime;
			}
		}

		public DateTimeSegment GetAdditionalSegment(DateTimeOffset prevSegmentEndDate, AnalyticSubperiodType splitStep)
		{
			var periodStrategy = GetPeriodStrategy(splitStep, false);
			//для производительности лучше работать со временем не включая конец периода, т.к. есть проблемы с рассчетом конца периода
			var dayInPrevSegment = prevSegmentEndDate.AddMicroseconds(-1);
			// After the one-microsecond step back, a segment end that lies exactly on a boundary
			// yields that same boundary. For Day, an end at midnight becomes 23:59:59.999999, and
			// NextPeriodStart returns that midnight; the segment then spans one step.
			var start = periodStrategy.NextPeriodStart(dayInPrevSegment);
			var end = periodStrategy.Increment(start);
			return new DateTimeSegment(start, end);
		}
		
		private readonly record struct PeriodStrategy(
			Func<DateTimeOffset, DateTimeOffset> Increment,
			Func<DateTimeOffset, DateTimeOffset> Init,
			Func<DateTimeOffset, DateTimeOffset> NextPeriodStart);
	}
}
