/*
 * Record pairing equipment ids with periods; its equality compares the arrays by reference.
 */
namespace DORSANEX.Kpi.Contracts;

public record AggregationRange(long[] EquipmentIds, Period[] Periods);
