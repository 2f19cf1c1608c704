using System;
using System.Linq;
using DORSANEX.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Показывает сколько нужно произвести деталей на текущем оборудовании по фактически начатым работам
	/// Работает следующим образом: берет список производственных работ, назначенных на оборудование
	/// затем эта же работа разбивается на интервалы в которые попадает инфомрация о производстве и ограничивается временем действия
	/// </summary>
	[KpiBasicValueSource(Order = 60)]
	class PlannedQuantityValue : KpiBasicValueSource
	{
		/// <summary>
		/// Production intervals act as a 0/1 mask, so planned output counts only while the machine
		/// is actually producing.
		/// </summary>
		private readonly ActualOperationValue actualOperationValue = ActualOperationValue.Create();

		public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
		{
			var productionIntervals = actualOperationValue.GetValue(equipment, start, end);
			// Jobs with no ActualEnd are kept open and are assumed to run for their planned
			// duration from ActualStart.
			var pjQuery = ActualProductionJobsOnEquipment(equipment).Where(x =>
				x.ActualStart <= end
				&& (x.ActualEnd == null || x.ActualEnd > start))
				.OrderBy(x => x.ActualStart);
			// The rate is parts per hour, e.g. 120 planned parts over a 4 h plan gives 30 per
			// hour, then multiplied by the producing flag.
			var intervalsHaveGoodQuantity = pjQuery.Select(x =>
				new Interval<double>(
					x.ActualStart.Value,
					x.ActualEnd ?? x.ActualStart.Value + (x.PlannedEnd - x.PlannedStart),
					(double)x.PlannedCount / (x.PlannedEnd - x.PlannedStart).Value.TotalHours)
				).Merge(productionIntervals, (productivity, isProducing) => productivity * isProducing)
				.Cut(start, end).FillNa(0, start, end).ToArray();
			// When no job overlaps the window, an empty result replaces a zero-length array.
			return intervalsHaveGoodQuantity.Length == 0 ? GetEmptyResult(start, end) : intervalsHaveGoodQuantity;
		}

		public PlannedQuantityValue()
			: base("plannedQuantity")
		{
		}
	}
}
