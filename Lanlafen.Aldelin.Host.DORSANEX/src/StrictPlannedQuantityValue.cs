using System;
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Показывает сколько для данного оборудования будет сделано деталей исходя из текущего плана
	/// Работает следующим образом: берет список производственных работ, назначенных на оборудование,
	/// затем ограничивает их интервалы текущим моментом времени
	/// </summary>
	[KpiBasicValueSource(Order = 190, Hidden = true)]
	class StrictPlannedQuantityValue : KpiBasicValueSource
	{
		private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

		public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
		{
			// Each job is spread evenly over its planned span, e.g. 60 parts over 2 h gives 30 per
			// hour; gaps are filled with 0 from start onward.
			var jobs = PlannedJobsOnEquipmentCrossed<ProductionJob>(equipment, start, end)
			.Select(x =>
				new Interval<double>(
					x.PlannedStart!.Value,
					x.PlannedEnd,
					(double)x.PlannedCount / (x.PlannedEnd - x.PlannedStart).Value.TotalHours
				)
			).FillNa(0, start);
			// Values are cut at the current moment, so this reports plan up to now and never
			// beyond it, whatever end is.
			var maxTime = dateTimeOffsetProvider.Now;
			var intervalHaveGoodQuantity = jobs.Cut(null, maxTime).ToArray();
			return  intervalHaveGoodQuantity.Length == 0 ? GetEmptyResult(start, end) : intervalHaveGoodQuantity;
		}

		public StrictPlannedQuantityValue(IDateTimeOffsetProvider dateTimeOffsetProvider)
			: base("plannedQuantity2")
		{
			this.dateTimeOffsetProvider = dateTimeOffsetProvider;
		}
	}
}
