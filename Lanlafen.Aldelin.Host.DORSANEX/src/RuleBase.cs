/*
 * Holds what rules and rule groups share: a Not flag fixed at construction and a CurrentState that
 * starts Undefined and is updated by subclasses during evaluation.
 */
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class RuleBase : IRuleBase
  {
    public bool Not { get; }
    public RuleState CurrentState { get; protected set; } = RuleState.Undefined;


    protected RuleBase(bool not)
    {
      Not = not;
    }
    protected RuleBase(RuleBaseEntity ruleBaseEntity):this(ruleBaseEntity.Not)
    {
    }

    public abstract RuleState State(ILighweightEventInfo eventInfo, IRuleSuitabilityChecker checker);

    public abstract bool IsSuitable(ILighweightEventInfo eventInfo, IRuleSuitabilityChecker checker);
  }
}
