/*
 * Writes interval data: Append adds intervals to a collection, and Rewrite is keyed by
 * configuration id, name and equipment.
 */
using DORSANEX.Kpi.Configuration;

namespace DORSANEX.Kpi.Runtime
{
	public interface IRepositoryWriter
	{
		void Append(IntervalsCollection value, Interval<double>[] intervals);
		void Rewrite(long configurationId, KpiConfiguration configuration, string name, IntervalsCollection value, Id equipmentId);
	}
}
