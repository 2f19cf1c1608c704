/*
 * Builds time intervals for one piece of equipment from the processing-program records on its main
 * channel. GetValue gives each record's span the id of its product, and gives gaps the value 0.
 * The static GetEquipmentControlProgramIntervals reads the same records and keeps those whose
 * operation is an NC program operation, or that have no operation at all. For each kept record it
 * reports the normative duration. Tag names come from ProductManufacturingTag, so both product
 * sources name ids the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Adapter.Dto;
using DORSANEX.Audit.Common;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[KpiBasicValueSource(Order = 80)]
	public class ProductManufacturingNCTag : KpiBasicValueSource, IKpiTagSource
	{
		/// <summary>
		/// Each record's operation is compared by the GUID of its runtime type, so only operations
		/// of exactly this type count as NC program operations.
		/// </summary>
		private static Guid NcpTechnologyOperationTypeGuid = typeof(NCProgramTechnologyOperation).GUID;
		private readonly ILocalizationService<LocalizationResources> localizer;

		public ProductManufacturingNCTag(ILocalizationService<LocalizationResources> localizer) : base("productManufacturingNcTag")
		{
			this.localizer = localizer;
		}

		public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
		{
			// An unknown equipment id yields the empty result rather than an error.
			var eq = Query.All<Equipment>().FirstOrDefault(e => e.Id == equipment);
			if (eq == null) {
				return GetEmptyResult(start, end);
			}
			// This keeps records that overlap the open window and have a product version; a record
			// with no EndDate is still running and counts as overlapping whenever it started
			// before end.
			var jobs = Query.All<ProcessingProgramRecord>().OrderBy(x => x.StartDate)
				.Where(x =>
					x.DriverIdentifier == eq.DriverIdentifier &&
					x.Number == eq.MainChannel)
				.Where(x =>
					x.StartDate < end &&
					(start < x.EndDate || x.EndDate == null) &&
					x.ProductVersion != null)
				;
			// A running record is closed at end; after Cut trims spans to the window, FillNa fills
			// the uncovered time with 0, the no-product value.
			var result = jobs.Select(x => new Interval<double>(x.StartDate,
				x.EndDate ?? end, x.ProductVersion.Product.Id))
				.AsEnumerable()
				.Cut(start, end)
				.FillNa(0, start, end)
				.ToArray();
			return result.Length == 0 ? GetEmptyResult(start, end) : result;
		}

		public static List<Interval<TimeSpan>> GetEquipmentControlProgramIntervals(long equipment, DateTimeOffset start,
			DateTimeOffset end, bool requireNormativeDurations = false)
		{
			// An unknown equipment id gives an empty list.
			var eq = Query.All<Equipment>().FirstOrDefault(e => e.Id == equipment);
			if (eq == null) {
				return new List<Interval<TimeSpan>>();
			}

			// Unlike GetValue, this does not require a product version and does not clip records
			// to the window, so a running record keeps a null end.
			var ppRecs = Query.All<ProcessingProgramRecord>()
				.Where(ppRec =>
					ppRec.DriverIdentifier == eq.DriverIdentifier &&
					ppRec.Number == eq.MainChannel &&
					ppRec.StartDate < end &&
					(start < ppRec.EndDate || ppRec.EndDate == null))
				.OrderBy(ppRec => ppRec.StartDate)
				.Select(ppRec => new {
					ppRec.StartDate,
					ppRec.EndDate,
					OpTypeGuid = ppRec.Operation == null ? Guid.Empty : ppRec.Operation.GetType().GUID,
					NormativeDuration = ppRec.Operation == null ? TimeSpan.Zero : ppRec.Operation.Duration
				});
			var result = new List<Interval<TimeSpan>>();
			foreach (var ppRec in ppRecs){
				// Worked cases: an NC operation is always kept; a record with no operation
				// (Guid.Empty) is kept with zero duration only when requireNormativeDurations is
				// false; any other operation type is always skipped.
				if (ppRec.OpTypeGuid != NcpTechnologyOperationTypeGuid && (requireNormativeDurations || ppRec.OpTypeGuid != Guid.Empty))
					continue;
				result.Add(new Interval<TimeSpan> {
					Start = ppRec.StartDate,
					End = ppRec.EndDate,
					Value = ppRec.OpTypeGuid == NcpTechnologyOperationTypeGuid ? ppRec.NormativeDuration : TimeSpan.Zero
				});
			}
			return result;
		}

		public IEnumerable<KpiTagInfo> GetTagNames(long[] ids) =>
			ProductManufacturingTag.GetProductTagNames(ids, localizer);
	}
}
