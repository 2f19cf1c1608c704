/*
 * Reports produced parts, counting accepted, unknown and rejected quantities alike, per hour since
 * the previous confirmation report.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Отдаёт за единицу времени количество произведённых деталей
	/// </summary>
	[KpiBasicValueSource(Order = 100)]
	public class ProductionQuantityValue : ProductionCycleValueBase
	{
		protected override Interval<double>[] GetValueInternal(long equipment, DateTimeOffset start, DateTimeOffset end)
		{
			var valueQuery = new ValueQuery(this, equipment, start, end);
			// Example: 3 parts reported 30 minutes after the previous record give an interval
			// covering that half hour valued 6.
			return valueQuery.Get((record, _) =>
				(double)(record.AcceptedQuantity + record.UnknownQuantity + record.RejectedQuantity));
		}

		public ProductionQuantityValue(IProductionConfirmDataService productionConfirmDataService)
			: base(productionConfirmDataService, "productionQuantity")
		{
		}
	}
}
