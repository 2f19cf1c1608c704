using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Abstraction for a rule suitabilty evaluation.
  /// </summary>
  public interface IRuleSuitabilityChecker
  {
    /// <summary>
    /// Returns true when the event relates to the given rule.
    /// </summary>
    bool IsSuitable(ILighweightEventInfo eventInfo, IRule rule);
  }
}
