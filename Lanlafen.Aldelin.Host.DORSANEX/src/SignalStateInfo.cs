/*
 * Describes a signal's current status for display as a tree. A signal lists its equipment, each
 * piece of equipment lists its triggers, and each trigger carries a group node whose children are
 * further group or rule snapshots. Each node stores its state together with the state's text from
 * GetName and a template name; every RuleStateInfo uses rule-template, while group nodes take
 * theirs from the caller.
 */
using System;
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.Base;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EquipmentTriggerStateInfo
  {
    public long EquipmentId { get; private set; }
    public string EquipmentName { get; private set; }
    public List<SignalTriggerStateInfo> TriggersInfo { get; set; }
    public SignalState State { get; set; }

    public EquipmentTriggerStateInfo(long equipmentId, string equipmentName, List<SignalTriggerStateInfo> triggersInfo, SignalState state)
    {
      EquipmentId = equipmentId;
      EquipmentName = equipmentName;
      TriggersInfo = triggersInfo;
      State = state;
    }
  }

  public abstract class RuleBaseStateInfo
  {
    /// <summary>
    /// StateString is computed once in the constructor, so setting State afterwards leaves
    /// StateString unchanged unless it is set as well.
    /// </summary>
    public RuleState State { get; set; }
    public string StateString { get; set; }
    public bool Not { get; set; }
    public string TemplateName { get; set; }


    public RuleBaseStateInfo(bool not, string templateName, RuleState state)
    {
      Not = not;
      TemplateName = templateName;
      State = state;
      StateString = state.GetName();
    }
  }

  public class RuleGroupStateInfo : RuleBaseStateInfo
  {
    public SignalTriggerRuleGroupCondition Condition { get; set; }
    public List<RuleBaseStateInfo> Children { get; set; }
    
    /// <summary>
    /// Condition and Children are not set here; Children stays null until the caller assigns it.
    /// </summary>
    public RuleGroupStateInfo(bool not, string templateName, RuleState state) : base(not, templateName, state)
    {
    }
  }


  public class RuleStateInfo : RuleBaseStateInfo
  {
    public string Name { get; set; }
    public string PropertyName { get; set; }
    public string Operator { get; set; }
    public string Value { get; set; }
    public string DeviceName { get; set; }
    public string IndicatorName { get; set; }
    public object LastValue { get; set; }


    public RuleStateInfo(bool not, RuleState state, string name, string propertyName, string deviceName, string indicatorName, string value, string lastValue, string @operator) : base(not, "rule-template", state)
    {
      Name = name;
      PropertyName = propertyName;
      DeviceName = deviceName;
      IndicatorName = indicatorName;
      Value = value;
      LastValue = lastValue;
      Operator = @operator;
    }
  }


  public class SignalStateInfo
  {
    public bool EnabledNow { get; private set; }
    public List<EquipmentTriggerStateInfo> Equipments { get; private set; }

    public SignalStateInfo(bool enabledNow, List<EquipmentTriggerStateInfo> equipments)
    {
      EnabledNow = enabledNow;
      Equipments = equipments;
    }
  }


  public class SignalTriggerStateInfo
  {
    public string Name { get; set; }
    public TriggerState State { get; set; }
    public string StateString { get; set; }
    public DateTimeOffset TimeLeft { get; set; }
    public string TimeLeftString { get; set; }
    public RuleGroupStateInfo RuleGroupInfo { get; set; }


    /// <summary>
    /// StateString is derived from state once, here; TimeLeftString and TimeLeft are stored
    /// separately and are not derived from each other.
    /// </summary>
    public SignalTriggerStateInfo(string name, TriggerState state, RuleGroupStateInfo ruleGroupStateInfo, string timeLeftString, DateTimeOffset timeLeft)
    {
      Name = name;
      State = state;
      RuleGroupInfo = ruleGroupStateInfo;
      StateString = state.GetName();
      TimeLeftString = timeLeftString;
      TimeLeft = timeLeft;
    }
  }
}
