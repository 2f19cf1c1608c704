/*
 * Defines a contract that returns arrays of double-valued intervals for one piece of equipment
 * over a time range.
 */
namespace DORSANEX.Kpi.Runtime;

using System;
using DORSANEX.Kpi.Configuration;

public interface IRepository
{
    /// <summary>
    /// Selects the series through a basic value configuration and identifies the equipment by an
    /// Id.
    /// </summary>
    Interval<double>[] Load(
        KpiConfigurationIdentityMapper mapper,
        KpiConfiguration configuration,
        IntervalsCollection basicValue,
        BasicValueConfiguration value,
        Id EquipmentId,
        Range<DateTimeOffset> range,
        bool valuesRequired);

    /// <summary>
    /// Selects the series by derived value name instead and identifies the equipment by a long.
    /// </summary>
    Interval<double>[] GetDerivedValue(
        KpiConfigurationIdentityMapper mapper,
        KpiConfiguration kpiConfiguration,
        IntervalsCollection intervals,
        string derivedValueName,
        long equipmentId,
        Range<DateTimeOffset> range,
        bool valuesRequired);
}
