/*
 * Statistics rule that applies to every FullCalculatorData. It adds the amount from the supplied
 * delta function to the cached production, or builds one, and lets later rules such as the
 * discreteness flush continue.
 */
namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics.Rules;

public class UpdateOrCreateCachedRecord : MachineStatisticsCalculationRule<FullCalculatorData>
{
    private readonly Func<FullCalculatorData, int> deltaCalculator;

    public UpdateOrCreateCachedRecord(Func<FullCalculatorData, int> deltaCalculator)
    {
        ArgumentNullException.ThrowIfNull(deltaCalculator);

        this.deltaCalculator = deltaCalculator;
    }

    protected override RuleApplicationResult Apply(FullCalculatorData data)
    {
        data.UpdateOrBuildCurrentProduction(deltaCalculator(data));
        return RuleApplicationResult.Continue;
    }

    protected override bool IsApplicable(FullCalculatorData data) => true;
}
