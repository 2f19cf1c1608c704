/*
 * Shared query for downtime KPI sources. Each subclass supplies a reason filter, and GetValue
 * turns the matching downtime reasons on one equipment into value intervals over the requested
 * window. The default mapper gives every reason a value of 1. DowntimeCategoryValue filters by
 * category instead of by system reason.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	internal abstract class DowntimeValueBase : KpiBasicValueSource
	{
		protected DowntimeValueBase(string name)
			: base(name)
		{
			// Default mapper: each reason becomes an interval from its StartDate to its possibly
			// open EndDate, with the constant value 1.
			var param = Expression.Parameter(typeof(DowntimeReason), "downtimeReason");
			DowntimeReasonToIntervalMapper = Expression.Lambda<Func<DowntimeReason, Interval<double>>>(
				Expression.New(
					typeof(Interval<double>).GetConstructor(new[] { typeof(DateTimeOffset), typeof(DateTimeOffset?), typeof(double) }),
					new Expression[] {
						Expression.Property(param, typeof(DowntimeReason).GetMethod("get_StartDate")),
						Expression.Property(param, typeof(DowntimeReason).GetMethod("get_EndDate")),
						Expression.Constant(1d, typeof(double))
					}),
				new[] { param }
			);
		}

		protected abstract Expression<Func<DowntimeReason, bool>> ReasonFilter { get; }
		protected virtual Expression<Func<DowntimeReason, Interval<double>>> DowntimeReasonToIntervalMapper { get; }

		public sealed override Interval<double>[] GetValue(long equipmentId, DateTimeOffset start, DateTimeOffset end)
		{
			// Keeps reasons that overlap the window. For 08:00–09:00, a reason from 07:30 to 08:15
			// passes, one ending exactly at 08:00 does not, and an open one started before 09:00
			// passes. Results are sorted by start, then passed through Cut and through FillNa with
			// 0 over start to end.
			var result = Lanlafen.Orm.Query.All<DowntimeReason>()
				.Where(reason => reason.Reason != null
					&& reason.DowntimeInfo.Record.Equipment.Id == equipmentId
					&& reason.StartDate < end
					&& (reason.EndDate == null || reason.EndDate > start))
				.Where(ReasonFilter)
				.OrderBy(downtimeCategory => downtimeCategory.StartDate)
				.Select(DowntimeReasonToIntervalMapper)
				.ToArray()
				.Cut(start, end)
				.FillNa(naValue: 0, start: start, stop: end)
				.ToArray();

			// When nothing remains, GetEmptyResult supplies the result for the window instead of
			// an empty array.
			if (result.Length == 0)
			{
				return GetEmptyResult(start, end);
			}			

			return result;
		}
	}

	internal abstract class DowntimeCategoryValue : DowntimeValueBase
    {
		private readonly DowntimeCategory category;

		protected DowntimeCategoryValue(DowntimeCategory category, string name)
			: base(name)
		{
			this.category = category;
		}

		/// <summary>
		/// Matches on the reason's category, unlike DowntimeReasonValue, which matches the
		/// system-defined reason.
		/// </summary>
		protected override Expression<Func<DowntimeReason, bool>> ReasonFilter => reason => reason.Reason.ReasonCategory == category;
	}
}
