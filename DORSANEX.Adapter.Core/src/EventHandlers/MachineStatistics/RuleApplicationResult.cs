/*
 * Outcome of an applied statistics rule. The private constructor limits it to the shared Aborted
 * and Continue instances, which stop or continue the rule loop.
 */
namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics;

public class RuleApplicationResult
{
    public static readonly RuleApplicationResult Aborted = new(isCalculationAborted: true);
    public bool IsCalculationAborted { get; }

    private RuleApplicationResult(bool isCalculationAborted)
    {
        IsCalculationAborted = isCalculationAborted;
    }

    public static readonly RuleApplicationResult Continue = new(isCalculationAborted: false);
}
