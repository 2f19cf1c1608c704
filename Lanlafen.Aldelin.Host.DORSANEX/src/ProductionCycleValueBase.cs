/*
 * Base for KPI sources built from production confirmation records: GetValue simply delegates to
 * the subclass's GetValueInternal, and GetProductionRecords supplies the per-equipment record
 * query that ValueQuery takes from its parent.
 */
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Суммарное время, затраченное на изготовление
	/// </summary>
	public abstract class ProductionCycleValueBase : KpiBasicValueSource
	{
		protected abstract Interval<double>[] GetValueInternal(long equipment, DateTimeOffset start, DateTimeOffset end);

		public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
		{
			return GetValueInternal(equipment, start, end);
		}

		private readonly IProductionConfirmDataService productionConfirmDataService;

		/// <summary>
		/// Returns an unexecuted query; ValueQuery adds time-range filters and ordering before it
		/// runs.
		/// </summary>
		public IQueryable<ProductionConfirmRecord> GetProductionRecords(long equipment)
		{
			return productionConfirmDataService.Get().Where(r => r.Equipment.Id == equipment);
		}

		protected ProductionCycleValueBase(IProductionConfirmDataService productionConfirmDataService, string name)
			: base(name)
		{
			this.productionConfirmDataService = productionConfirmDataService;
		}
	}
}
