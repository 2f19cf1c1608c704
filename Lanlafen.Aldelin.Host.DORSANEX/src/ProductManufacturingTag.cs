/*
 * Turns the production jobs that actually ran on a piece of equipment into intervals, each holding
 * its product id. Jobs are taken in order of actual start, and a job with no actual end counts as
 * running up to end. The spans are cut to the window, and gaps are filled with 0. Tag names come
 * from the product reference book; GetProductTagNames is also used by ProductManufacturingNCTag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.Orm.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[KpiBasicValueSource(Order = 30)]
	public partial class ProductManufacturingTag : KpiBasicValueSource, IKpiTagSource
	{
		private readonly ILocalizationService<LocalizationResources> localizer;

		public ProductManufacturingTag(ILocalizationService<LocalizationResources> localizer) : base("productManufacturingTag")
		{
			this.localizer = localizer;
		}

		public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
		{
			// Jobs are ordered by actual start before Cut and FillNa run over them.
			var jobs = ActualProductionJobsOnEquipmentCrossed(equipment, start, end).OrderBy(v => v.ActualStart);

			var result = jobs.Select(v => new Interval<double>(v.ActualStart.Value, v.ActualEnd ?? end, v.ProductVersion.Product.Id))
				.ToArray()
				.Cut(start, end)
				.FillNa(0, start, end)
				.ToArray();
			// When no interval is produced, the base class's empty result is returned instead of
			// an empty array.
			return result.Length == 0 ? GetEmptyResult(start, end) : result;
		}

		public IEnumerable<KpiTagInfo> GetTagNames(long[] ids) =>
			GetProductTagNames(ids, localizer);

		/// <summary>
		/// One tag per requested product id (shared with the NC tag); 0 and unknown ids get the
		/// "no product" name.
		/// </summary>
		internal static IEnumerable<KpiTagInfo> GetProductTagNames(long[] ids, ILocalizationService<LocalizationResources> localizer) =>
			Lanlafen.Orm.Query.All<ReferenceBookOfProducts>().Where(p => ids.Contains(p.Id)).AsEnumerable()
				.Select(p => new KpiTagInfo(p.Id, p.Name))
				.WithDefault(ids, localizer.Translate("outOfProduct"));
	}
}
