/*
 * Builds a KPI series whose value on each downtime interval is the id of that interval's reason,
 * and supplies display names for those ids. It reuses the DowntimeValueBase query with a filter
 * that accepts every reason and an overridden mapper, so GetValue returns reason ids instead of 1.
 */
using DORSANEX.Core.Localization;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 0)]
    internal class DowntimeReasonTag : DowntimeValueBase, IKpiTagSource
	{
		private readonly IDowntimeReasonService downtimeReasonService;
		private readonly ILocalizationService<LocalizationResources> localizer;
		
		public DowntimeReasonTag(IDowntimeReasonService downtimeReasonService, ILocalizationService<LocalizationResources> localizer)
			: base("downtimeReasonTag")
		{
			// Same shape as the base mapper, but the third argument is Reason.Id converted to
			// double. A reason with Id 7 from 10:00 to 10:30 yields the interval 10:00–10:30 with
			// value 7. Because the property is overridden, the mapper built in the base
			// constructor is not the one GetValue uses.
			var param = Expression.Parameter(typeof(DowntimeReason), "downtimeReason");
			DowntimeReasonToIntervalMapper = Expression.Lambda<Func<DowntimeReason, Interval<double>>>(
				Expression.New(
					typeof(Interval<double>).GetConstructor(new[] { typeof(DateTimeOffset), typeof(DateTimeOffset?), typeof(double) }),
					new Expression[] {
						Expression.Property(param, typeof(DowntimeReason).GetMethod("get_StartDate")),
						Expression.Property(param, typeof(DowntimeReason).GetMethod("get_EndDate")),
						Expression.Convert(Expression.Property(Expression.Property(param, typeof(DowntimeReason).GetMethod("get_Reason")), typeof(DORSANEXDomainObject).GetMethod("get_Id")), typeof(double))
					}),
				new[] { param }
			);
			this.downtimeReasonService = downtimeReasonService;
			this.localizer = localizer;
		}

        /// <summary>
        /// Loads every reason from the service, filters them in memory to the requested ids, and
        /// passes the translated outOfDowntime text to WithDefault as the fallback name.
        /// </summary>
        public IEnumerable<KpiTagInfo> GetTagNames(long[] ids)
        {
			// result should contain entry for each requested tag id, thus WithDefault method
			return downtimeReasonService.Get().AsEnumerable().Where(d => d.Id.In(ids)).Select(d => new KpiTagInfo(d.Id, d.Name, d.Color))
				.WithDefault(ids, localizer.Translate("outOfDowntime"));
        }

        protected override Expression<Func<DowntimeReason, Interval<double>>> DowntimeReasonToIntervalMapper { get; }
        protected override Expression<Func<DowntimeReason, bool>> ReasonFilter => _ => true;
    }
}
