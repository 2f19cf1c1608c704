/*
 * Evaluates one comparison rule against incoming event info. At construction it resolves the event
 * info type from the provider type and name, checks that the operator suits the target property,
 * and parses the configured text into that property's type. Each State call first asks the checker
 * whether the event applies. It then reads the named field and compares it with the parsed value
 * through IComparable, mapping the sign of the result through the operator and inverting it when
 * Not is set. The latest state, event and field value are kept, so an event that does not apply
 * leaves the previous state in place.
 */
using System;
using System.IO;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Reflection;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class Rule : RuleBase, IRule
  {
    public SignalProviderType ProviderType { get; private set; }
    public string Name { get; private set; }
    public string PropertyName { get; private set; }
    public RuleOperator Operator { get; private set; }
    public object Value { get; private set; }
    public string DeviceName { get; private set; }
    public string IndicatorName { get; private set; }
    public Type Type { get; private set; }
    public object LastValue { get; private set; }
    public ILighweightEventInfo CurrentEventInfo { get; private set; }

    /// <summary>
    /// Maps the sign of a CompareTo result through the operator. For example, 5 compared with 3
    /// gives a positive result, so GreaterThan and NotEqual yield On and Equal yields Off. Not then
    /// swaps On and Off, and unknown operators throw NotSupportedException.
    /// </summary>
    private static RuleState GetRuleState(RuleOperator ruleOperator, bool not, int result)
    {
      RuleState ruleState = RuleState.Undefined;

      switch (ruleOperator) {
        case RuleOperator.Equal:
          ruleState = result == 0 ? RuleState.On : RuleState.Off;
          break;
        case RuleOperator.GreaterThan:
          ruleState = result > 0 ? RuleState.On : RuleState.Off;
          break;
        case RuleOperator.GreaterThanOrEqual:
          if (result == 0 || result > 0)
            ruleState = RuleState.On;
          else
            ruleState = RuleState.Off;
          break;
        case RuleOperator.LessThan:
          ruleState = result < 0 ? RuleState.On : RuleState.Off;
          break;
        case RuleOperator.LessThanOrEqual:
          if (result == 0 || result < 0)
            ruleState = RuleState.On;
          else
            ruleState = RuleState.Off;
          break;
        case RuleOperator.NotEqual:
          if (result > 0 || result < 0)
            ruleState = RuleState.On;
          else
            ruleState = RuleState.Off;
          break;
        default:
          throw new NotSupportedException();
      }
      if (ruleState == RuleState.Undefined)
        return ruleState;

      if (not) {

        if (ruleState == RuleState.On)
          ruleState = RuleState.Off;
        else if (ruleState == RuleState.Off)
          ruleState = RuleState.On;
      }
      return ruleState;
    }


    /// <summary>
    /// When the checker rejects the event, the previous CurrentState is returned untouched;
    /// otherwise the event, the new state and the field value are stored together.
    /// </summary>
    public override RuleState State(ILighweightEventInfo eventInfo, IRuleSuitabilityChecker checker)
    {
      if (!IsSuitable(eventInfo, checker))
        return CurrentState;
      var ruleState = RuleState.Undefined;
      var value = eventInfo.GetFieldValue(PropertyName);

      // A null field skips the comparison: the rule is On only when its configured Value is also
      // null, and Off otherwise.
      if (value == null)
        ruleState = Value == null ? RuleState.On : RuleState.Off;
      else {
        var res = GetCompareResult(value, Value);
        ruleState = GetRuleState(Operator, Not, res);
      }
      if (ruleState == RuleState.Undefined)
        return CurrentState;
      CurrentEventInfo = eventInfo;
      CurrentState = ruleState;
      LastValue = value;
      return CurrentState;
    }


    /// <summary>
    /// The sign of the result follows the field type's own CompareTo ordering; a value that is
    /// neither comparable nor an enum throws InvalidDataException.
    /// </summary>
    private int GetCompareResult(object value, object valueToCompare)
    {
      Type valueType = value.GetType();
      // For SharedEventInfo rules the configured value is first converted to the field's runtime
      // type, so the two sides can be compared; Convert.ChangeType throws if no such conversion
      // exists.
      if (Type == typeof(SharedEventInfo))
        valueToCompare = Convert.ChangeType(valueToCompare, valueType);

      IComparable compValue = value as IComparable;
      if (compValue != null)
        return compValue.CompareTo(valueToCompare);
      else if (value.GetType().IsEnum) {
        if (!value.Equals(valueToCompare))
          return -1;
        else
          return 0;
      }

      throw new InvalidDataException();
    }


    public override bool IsSuitable(ILighweightEventInfo eventInfo, IRuleSuitabilityChecker checker)
    {
      return checker.IsSuitable(eventInfo, this);
    }

    #region Helpers

    /// <summary>
    /// Parses the configured text into the property's type after unwrapping Nullable. Enums go
    /// through Enum.Parse, and bool, TimeSpan and DateTimeOffset through their own Parse. Class
    /// types keep the raw string, with empty text becoming null, and everything else goes through
    /// Convert.ChangeType with the current culture. Malformed text makes the chosen parser throw.
    /// </summary>
    private static object GetRuleValue(System.Reflection.PropertyInfo property, string stringValue)
    {
      object value = null;
      Type type = property.PropertyType;
      if (type.IsGenericType && TypeHelper.IsNullable(type))
        type = Nullable.GetUnderlyingType(type);


      if (type.IsEnum)
        value = Enum.Parse(type, stringValue);
      else if (type == typeof(bool))
        value = bool.Parse(stringValue);
      else if (type == typeof(TimeSpan) || type == typeof(TimeSpan?))
        value = TimeSpan.Parse(stringValue);
      else if (type == typeof(DateTimeOffset) || type == typeof(DateTimeOffset?))
        value = DateTimeOffset.Parse(stringValue);
      else if (type.IsClass)
        if (string.IsNullOrEmpty(stringValue))
          value = null;
        else value = stringValue;
      else value = Convert.ChangeType(stringValue, type);

      return value;
    }
    /// <summary>
    /// If the event info type has no property with this name, the raw value is returned unparsed
    /// and unchecked; otherwise valueToCompare must not be null, because its ToString result is
    /// what gets parsed.
    /// </summary>
    private static object GetRuleValue(object valueToCompare, Type eventInfoType, string fieldName, RuleOperator op)
    {

      var value = valueToCompare;
      var property = eventInfoType.GetProperty(fieldName);
      if (property != null) {
        Type propertyType = property.PropertyType;
        CheckingOperatorSupport(propertyType, op);
        value = GetRuleValue(property, valueToCompare.ToString());

        // The parsed value must have the same underlying type as the property. For example, a
        // class-typed property other than string keeps the raw string and fails here with
        // ArgumentException. A null result passes only when TypeHelper.IsNullable accepts the
        // property type.
        if (value != null) {
          var valueType = GetUnderlyingType(value.GetType());
          var propertyUnderType = GetUnderlyingType(propertyType);
          if (valueType != propertyUnderType)
            throw new ArgumentException("RuleEntity.PropertyName (" + fieldName + ") and RuleEntity.Value is of different type.");
        }
        else if (!TypeHelper.IsNullable(propertyType))
          throw new NullReferenceException("RuleEntity.PropertyName (" + fieldName + ") can't be null.");
      }
      return value;
    }

    /// <summary>
    /// Ordering operators are refused on enum properties with InvalidOperationException; Equal and
    /// NotEqual are accepted for every type, and any other operator throws NotSupportedException.
    /// </summary>
    private static void CheckingOperatorSupport(Type propertyType, RuleOperator ruleOperator)
    {
      switch (ruleOperator) {
        case RuleOperator.GreaterThan:
        case RuleOperator.GreaterThanOrEqual:
        case RuleOperator.LessThan:
        case RuleOperator.LessThanOrEqual:
          if (propertyType.IsEnum)
            throw new InvalidOperationException();
          break;
        case RuleOperator.Equal:
        case RuleOperator.NotEqual:
          break;
        default:
          throw new NotSupportedException();
      }
    }
    private static Type GetUnderlyingType(Type type)
    {
      if (TypeHelper.IsNullable(type))
        return Nullable.GetUnderlyingType(type);
      return type;
    }
    /// <summary>
    /// Resolves the event info type the rule reads, either by server state name or by record type;
    /// other provider types throw NotSupportedException.
    /// </summary>
    private static Type GetRuleType(SignalProviderType providerType, string name)
    {
      switch (providerType) {
        case SignalProviderType.ByServerStateName:
          return EventInfoTypeHelper.GetEventInfoType(name);
        case SignalProviderType.ByRecordType:
          return EventInfoRecordTypeHelper.GetEventInfoRecordType(name);
        default:
          throw new NotSupportedException();
      }
    }
    #endregion

    #region Ctors
    /// <summary>
    /// Both entity constructors pass the stored StringValue as the comparison value, together with
    /// the device and indicator names.
    /// </summary>
    public Rule(RuleEntityByRecordType ruleEntity)
      : this(ruleEntity.Not,
        SignalProviderType.ByRecordType,
        ruleEntity.RecordType,
        ruleEntity.PropertyName,
        ruleEntity.Operator,
        ruleEntity.StringValue,
        ruleEntity.DeviceName,
        ruleEntity.IndicatorName)
    {
      
    }

    public Rule(RuleEntityByServerStateName ruleEntity)
      : this(ruleEntity.Not,
        SignalProviderType.ByServerStateName,
        ruleEntity.ServerStateName,
        ruleEntity.PropertyName,
        ruleEntity.Operator,
        ruleEntity.StringValue,
        ruleEntity.DeviceName,
        ruleEntity.IndicatorName)
    {
    }

    private Rule(bool not,
        SignalProviderType providerType,
        string name,
        string propertyName,
        RuleOperator ruleOperator,
        object valueToCompare, 
        string deviceName, 
        string indicatorName)
      : this(not, providerType, name, propertyName, ruleOperator, valueToCompare)
    {
      DeviceName = deviceName;
      IndicatorName = indicatorName;
    }

    /// <summary>
    /// Type must be assigned before GetRuleValue runs, because the value is parsed and checked
    /// against a property of that type; fieldName is the helper's mapping of the rule's property
    /// name onto that type.
    /// </summary>
    public Rule(bool not,
        SignalProviderType providerType,
        string name,
        string propertyName,
        RuleOperator op,
        object valueToCompare)
      : base(not)
    {
      ProviderType = providerType;
      Name = name;
      PropertyName = propertyName;
      Operator = op;
      Type = GetRuleType(providerType, Name);
      var fieldName = EventInfoTypeHelper.GetEventInfoTypePropertyName(name, propertyName);
      Value = GetRuleValue(valueToCompare, Type, fieldName, op);
    }

    #endregion
  }
}
