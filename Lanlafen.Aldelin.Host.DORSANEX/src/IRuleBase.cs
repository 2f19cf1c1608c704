using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Common abstraction for evaluation of rule or rule group.
  /// </summary>
  public interface IRuleBase
  {
    /// <summary>
    /// Gets the current state.
    /// </summary>
    public RuleState CurrentState { get; }

    /// <summary>
    /// Not a rule.
    /// </summary>
    public bool Not { get; }

    /// <summary>
    /// Evaluates the state of a rule by checking suitabilty of the event with given checker.
    /// </summary>
    /// <param name="eventInfo">The event.</param>
    /// <param name="checker">The checker or suitability for a single rule.</param>
    public RuleState State(ILighweightEventInfo eventInfo, IRuleSuitabilityChecker checker);

    /// <summary>
    /// Determines whether some rule in implmentation is suitable for the specified evnet info.
    /// </summary>
    /// <param name="eventInfo">The event.</param>
    /// <param name="checker">The checker or suitability for a single rule.</param>
    bool IsSuitable(ILighweightEventInfo eventInfo, IRuleSuitabilityChecker checker);
  }
}
