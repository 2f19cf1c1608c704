/*
 * Combines child rules and nested groups into one state using All or Any logic, optionally
 * inverted by Not. Construction from an entity adds Rule objects for its rule entities first and
 * then recursive RuleGroups for its nested group entities, so children are evaluated in that
 * order. State evaluates every child without short-circuiting, so each child's CurrentState is
 * refreshed on every call before the results are folded.
 */
using Lanlafen.DORSANEX.EventManager;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using System.Collections.ObjectModel;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class RuleGroup : RuleBase, IRuleGroup
  {
    /// <summary>
    /// The Children property wraps this list in a new read-only view on each access, so outside
    /// code cannot add or remove children.
    /// </summary>
    private readonly List<IRuleBase> children;

    public SignalTriggerRuleGroupCondition Condition { get; }
    public IReadOnlyCollection<IRuleBase> Children => new ReadOnlyCollection<IRuleBase>(children);

    [System.Obsolete("For tests")]
    public RuleGroup(bool not, bool or, params IRuleBase[] rules) : base(not)
    {
      Condition = or ? SignalTriggerRuleGroupCondition.Any : SignalTriggerRuleGroupCondition.All;
      children = new List<IRuleBase>(rules);
    }


    public RuleGroup(RuleGroupEntity ruleGroupEntity) : base(ruleGroupEntity)
    {
      Condition = ruleGroupEntity.Or ? SignalTriggerRuleGroupCondition.Any : SignalTriggerRuleGroupCondition.All;
      children = new List<IRuleBase>();
      var rules = ruleGroupEntity.Childs.OfType<RuleEntityBase>().ToList();
      var ruleGroup = ruleGroupEntity.Childs.OfType<RuleGroupEntity>().ToList();
      foreach (var ruleEntityByServerStateName in rules) {

        switch (ruleEntityByServerStateName) {
          case RuleEntityByServerStateName ruleEntity:
            children.Add(new Rule(ruleEntity));
            break;
          case RuleEntityByRecordType ruleRecordTypeEntity:
            children.Add(new Rule(ruleRecordTypeEntity));
            break;
        }
      }
      foreach (var it in ruleGroup) {
        children.Add(new RuleGroup(it));
      }

    }

    /// <summary>
    /// A group applies when any child applies, so an empty group never applies.
    /// </summary>
    public override bool IsSuitable(ILighweightEventInfo eventInfo, IRuleSuitabilityChecker checker)
    {
      return children.Any(x => x.IsSuitable(eventInfo, checker));
    }

    /// <summary>
    /// Not inverts On and Off but leaves Undefined as it is; when Not is false, NormalState has
    /// already stored CurrentState.
    /// </summary>
    public override RuleState State(ILighweightEventInfo eventInfo, IRuleSuitabilityChecker checker)
    {
      var state = NormalState(eventInfo, checker);
      if (!Not)
        return state;
      if (state == RuleState.On)
        return CurrentState = RuleState.Off;
      if (state == RuleState.Off)
        return CurrentState = RuleState.On;

      return CurrentState = RuleState.Undefined;
    }

    private RuleState NormalState(ILighweightEventInfo eventInfo, IRuleSuitabilityChecker checker)
    {
      var anyOn = false;
      var anyOff = false;
      // allOff starts true and is cleared by On or Undefined, so with no children an Any group
      // yields Off while an All group falls through to On.
      var allOff = true;
      var anyUndefined = false;

      children.ForEach(c => {
        switch (c.State(eventInfo, checker)) {
          case RuleState.On:
            anyOn = true;
            allOff = false;
            break;
          case RuleState.Off:
            anyOff = true;
            break;
          case RuleState.Undefined:
            anyUndefined = true;
            allOff = false;
            break;
        }
      });
      // Any: one On child wins, and Off needs every child Off. For example, On with Undefined
      // gives On, while Off with Undefined gives Undefined.
      if (Condition == SignalTriggerRuleGroupCondition.Any) {
        if (anyOn)
          return CurrentState = RuleState.On;
        if (allOff)
          return CurrentState = RuleState.Off;
        return CurrentState = RuleState.Undefined;
      }
      else {
        // All: one Off child wins over Undefined, so Off with Undefined gives Off, On with
        // Undefined gives Undefined, and only all On gives On.
        if (anyOff)
          return CurrentState = RuleState.Off;
        if (anyUndefined)
          return CurrentState = RuleState.Undefined;
      }

      return CurrentState = RuleState.On;
    }
  }
}
