/*
 * Contract shared by DorsanexApi and its decorators, ErrorHandlingBasicValuesApi and
 * ValidatingApi, which stack over one another.
 */
using System;
using System.Threading.Tasks;
using DORSANEX.Kpi.Configuration;

namespace DORSANEX.Kpi.Runtime
{
    public interface IBasicValuesApi
    {
        Task<Interval<double>[]> GetAsync(BasicValueConfiguration value, BasicValuesApiRequest request);
        Task<IndicatorItem[]> GetWorkCenterIndicatorItemsAsync(long[] workCenterIds);
    }
    
    /// <summary>
    /// DorsanexApi sends DelayRule as the delay query value only when it is non-empty.
    /// </summary>
    public record BasicValuesApiRequest(Id EquipmentId, Range<DateTimeOffset> Range, string DelayRule);
}
