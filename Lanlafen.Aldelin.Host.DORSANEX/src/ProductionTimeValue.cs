/*
 * Production-time KPI: 1 while the equipment is in the Production state, 0 otherwise.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Время выполнения КИМ
	/// </summary>
	[KpiBasicValueSource(Order = 90)]
	class ProductionTimeValue : MachineStateTypeValue
	{
		public ProductionTimeValue() : base(MachineStateType.Production, "productionTime")
		{
		}
	}
}
