/*
 * Builds downtime intervals for one equipment limited to a single reason chosen in settings,
 * reusing DowntimeValueBase's query. The constructor sets a default filter, and the configurable
 * GetValue puts a per-call filter into an AsyncLocal that ReasonFilter prefers, then clears it.
 * GetSettingsMetadata offers the service's reasons as a lookup, and ParseSettings reads the chosen
 * id back.
 */
using DORSANEX.Core.Localization;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Downtime for one user-chosen reason, picked through the settings.
    /// </summary>
    [KpiBasicValueSource(Order = 230)]
    internal class CustomDowntimeValue : DowntimeValueBase, IKpiConfigurableBasicValueSource
	{
		private readonly DowntimeReasonService downtimeReasonService;
		private readonly ILocalizationService<LocalizationResources> localizer;
		private Expression<Func<DowntimeReason, bool>> reasonFilter;
		/// <summary>
		/// Held per async flow, so concurrent calls on one instance do not see each other's chosen
		/// reason, and the shared default is never replaced.
		/// </summary>
		private readonly AsyncLocal<Expression<Func<DowntimeReason, bool>>> settingsFilter = new AsyncLocal<Expression<Func<DowntimeReason, bool>>>();
		
		public CustomDowntimeValue(DowntimeReasonService downtimeReasonService, ILocalizationService<LocalizationResources> localizer)
			: base("customDowntimes")
		{
			// Without settings, only reasons with no system-defined reason match.
			var param = Expression.Parameter(typeof(DowntimeReason), "reason");
			// The comparison constant is typed as nullable so both operands of Equal have the same
			// type.
			reasonFilter = Expression.Lambda<Func<DowntimeReason, bool>>(
				Expression.Equal(
					Expression.Property(Expression.Property(param, typeof(DowntimeReason).GetMethod("get_Reason")), typeof(ReferenceBookReasonsOfDowntime).GetMethod("get_SystemDefinedReasonOfDowntime")),
					Expression.Constant(default(SystemDefinedReasonOfDowntime?), typeof(SystemDefinedReasonOfDowntime?))),
				new[] { param });
			this.downtimeReasonService = downtimeReasonService;
			this.localizer = localizer;
		}

		/// <summary>
		/// A filter set for the current call wins; otherwise the default applies.
		/// </summary>
		protected override Expression<Func<DowntimeReason, bool>> ReasonFilter => settingsFilter.Value ?? reasonFilter;

		public string GetSettingsMetadata()
		{
			// The lookup lists every reason from the service as id and name pairs.
			return (string)new SettingMetadataBuilder()
				.AddLookup<long, string>("downtimeId", localizer.Translate("downtime"),

				downtimeReasonService.Get().AsEnumerable().Select(d => (d.Id, d.Name)).ToArray());
		}

        public Interval<double>[] GetValue(SourceProviderSettings settings, long equipment, DateTimeOffset start, DateTimeOffset end)
        {
            // Null or invalid settings keep the default filter. For example, downtimeId 7 keeps
            // only reasons whose Reason.Id is 7.
            if (settings != null && !settings.IsInvalid)
            {
                var downtimeId = settings.GetValue<int>();
                // The setting applies only to this call.
                settingsFilter.Value = reason => reason.Reason.Id == downtimeId;
            }

			try
			{
				return GetValue(equipment, start, end);
			}
			finally
			{
				// Cleared in finally, so the filter is reset even if the query throws, and later
				// calls in the same flow fall back to the default.
				settingsFilter.Value = null;
			}
        }

        public SourceProviderSettings ParseSettings(JObject value)
        {
			// The id is read as an int from "downtimeId".
			return SourceProviderSettings.Create(() => (int)value["downtimeId"]);
        }
    }
}
