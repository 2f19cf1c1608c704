namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Any is 0, so an unset group condition behaves as Any.
    /// </summary>
    public enum SignalTriggerRuleGroupCondition
    {
      /// <summary>
      /// Любое из условий
      /// </summary>
      Any = 0,
      /// <summary>
      /// Все условия
      /// </summary>
      All = 1
    }
}
