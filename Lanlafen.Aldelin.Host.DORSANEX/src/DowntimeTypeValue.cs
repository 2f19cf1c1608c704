/*
 * Downtime source whose reason filter is set on each call from the settings. A downtime type id
 * keeps only reasons of that type, and no setting keeps all reasons. GetSettingsMetadata offers
 * the type lookup under the downtimeTypeId key, which ParseSettings reads back.
 */
using DORSANEX.Core.Localization;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 240)]
    internal class DowntimeTypeValue : DowntimeValueBase, IKpiConfigurableBasicValueSource
	{
		private readonly ILocalizationService<LocalizationResources> localizer;
		/// <summary>
		/// Holds the filter from the most recent settings call, and ReasonFilter hands it to the
		/// base query.
		/// </summary>
		private Expression<Func<DowntimeReason, bool>> reasonFilter = reason => true;
		private readonly object filterLock = new object();

		public DowntimeTypeValue(ILocalizationService<LocalizationResources> localizer)
			: base("downtimeType")
		{
			this.localizer = localizer;
		}

		protected override Expression<Func<DowntimeReason, bool>> ReasonFilter => reasonFilter;

		/// <summary>
		/// Offers every downtime reason type as an (Id, Name) choice.
		/// </summary>
		public string GetSettingsMetadata()
		{
			return (string)new SettingMetadataBuilder()
				.AddLookup<long, string>("downtimeTypeId", localizer.Translate("downtimeType"),

				Lanlafen.Orm.Query.All<ReferenceBookOfDowntimeReasonType>().AsEnumerable().Select(d => (d.Id, d.Name)).ToArray());
		}

        public Interval<double>[] GetValue(SourceProviderSettings settings, long equipment, DateTimeOffset start, DateTimeOffset end)
        {
            // The lock spans both the filter swap and the query, so a concurrent call cannot
            // replace the filter before this query reads it.
            lock (filterLock)
            {
                // Null or invalid settings reset the filter to accept every reason rather than
                // keeping the previous call's type.
                if (settings != null && !settings.IsInvalid)
                {
                    var downtimeTypeId = settings.GetValue<int>();
                    // The setting replaces the filter field for this call.
                    reasonFilter = reason => reason.Reason.ReasonType.Id == downtimeTypeId;
                }
                else
                {
                    reasonFilter = reason => true;
                }

                // The base query reads the filter just set, through ReasonFilter.
                return GetValue(equipment, start, end);
            }
        }

        public SourceProviderSettings ParseSettings(JObject value)
        {
			// The cast runs inside the lambda, so downtimeTypeId is not read or converted at this
			// point.
			return SourceProviderSettings.Create(() => (int)value["downtimeTypeId"]);
        }
    }
}
