/*
 * Reads KPI intervals over a time range: Load for a basic value and equipment, GetDerivedValue for
 * a derived value by name and equipment id. Both take a values-required flag and an identity
 * mapper.
 */
using DORSANEX.Kpi.Configuration;

namespace DORSANEX.Kpi.Runtime
{
	public interface IKpiRepository
    {
        Interval<double>[] Load(KpiConfigurationIdentityMapper mapper, KpiConfiguration configuration, IntervalsCollection basicValue, BasicValueConfiguration value, Id EquipmentId, Range<System.DateTimeOffset> range, bool valuesRequired);

        Interval<double>[] GetDerivedValue(KpiConfigurationIdentityMapper mapper, KpiConfiguration kpiConfiguration,
	        IntervalsCollection intervals, string derivedValueName, long equipmentId,
	        Range<System.DateTimeOffset> range, bool valuesRequired);
    }
}
