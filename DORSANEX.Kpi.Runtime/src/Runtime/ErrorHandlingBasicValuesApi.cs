/*
 * Decorator that runs the wrapped GetAsync through an exception policy, so interval-fetch failures
 * are handled however the policy decides.
 */
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Runtime.ErrorHandling;

namespace DORSANEX.Kpi.Runtime;

public class ErrorHandlingBasicValuesApi : IBasicValuesApi
{
    private readonly IBasicValuesApi wrapped;
    private readonly ExceptionPolicy<Interval<double>[]> policy;

    public ErrorHandlingBasicValuesApi(IBasicValuesApi wrapped, ExceptionPolicy<Interval<double>[]> policy)
    {
        this.wrapped = wrapped;
        this.policy = policy;
    }

    public async Task<Interval<double>[]> GetAsync(BasicValueConfiguration value, BasicValuesApiRequest request)
    {
        return await policy.ExecuteAsync(async () =>
        {
            return await wrapped.GetAsync(value, request);
        });
    }

    /// <summary>
    /// Indicator lookups skip the policy, so their exceptions reach the caller unchanged.
    /// </summary>
    public Task<IndicatorItem[]> GetWorkCenterIndicatorItemsAsync(long[] workCenterIds) => wrapped.GetWorkCenterIndicatorItemsAsync(workCenterIds);
}
