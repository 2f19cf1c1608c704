/*
 * Rule tree node that holds child rules or groups and combines them under one group condition.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IRuleGroup : IRuleBase
{
  IReadOnlyCollection<IRuleBase> Children { get; }
  SignalTriggerRuleGroupCondition Condition { get; }
}
