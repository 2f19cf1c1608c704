/*
 * Maps stored rule entities into a tree of DTOs and checks that rule values fit their target
 * property types. RuleGroupDto builds its children recursively, creating a RuleDto for each leaf
 * entity and a nested RuleGroupDto for each group. RuleDto reads the provider type and name from
 * the concrete entity type. IsValid walks the tree and asks SignalHelperService for each leaf's
 * property type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class RuleBaseDto
{
    public long Id { get; set; }
    public bool Not { get; set; }
    public abstract bool IsValid();

    protected RuleBaseDto()
    {
    }

    /// <summary>
    /// Only Not is copied from the entity. Neither constructor sets Id.
    /// </summary>
    protected RuleBaseDto(RuleBaseEntity ruleGroupEntity)
    {
        Not = ruleGroupEntity.Not;
    }
}

public class RuleDto : RuleBaseDto
{
    public string Name { get; set; }
    public SignalProviderType ProviderType { get; set; }
    public string PropertyName { get; set; }
    public string Operator { get; set; }
    public object Value { get; set; }
    public string DeviceName { get; set; }
    public string IndicatorName { get; set; }

    public RuleDto()
    {
    }

    public RuleDto(RuleEntityBase ruleEntity)
        : base(ruleEntity)
    {
        var parentRule = ruleEntity.Parent;
        while (parentRule.SignalTrigger is null)
            parentRule = parentRule.Parent;

        // Entity types other than these two leave ProviderType at its default and Name null.
        switch (ruleEntity)
        {
            case RuleEntityByServerStateName ruleByServerStateName:
                ProviderType = SignalProviderType.ByServerStateName;
                Name = ruleByServerStateName.ServerStateName;
                break;
            case RuleEntityByRecordType ruleByRecordType:
                ProviderType = SignalProviderType.ByRecordType;
                Name = ruleByRecordType.RecordType;
                break;
        }

        PropertyName = ruleEntity.PropertyName;
        Value = SignalHelperService.ConvertValue(ruleEntity);
        DeviceName = ruleEntity.DeviceName;
        IndicatorName = ruleEntity.IndicatorName;
        Operator = ruleEntity.Operator.ToSymbolString();
    }

    /// <summary>
    /// Returns true when no property type is found. A null Value makes ToString throw, and the
    /// catch turns that into false.
    /// </summary>
    public override bool IsValid()
    {
        try
        {
            var type = SignalHelperService.GetPropertyInfo(ProviderType, Name, PropertyName)?.PropertyType;
            if (type is not null)
            {
                // A nullable property is checked against its underlying type, so an int? property
                // accepts any value that converts to int.
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                    type = Nullable.GetUnderlyingType(type);

                if (type == typeof(DateTimeOffset) || type == typeof(DateTimeOffset?))
                {
                    // DateTimeOffset and TimeSpan values are checked with TryParse. Enum, numeric
                    // and other values are checked by attempting the conversion and letting the
                    // catch report failure.
                    return DateTimeOffset.TryParse(Value.ToString(), out DateTimeOffset _);
                }
                else
                if (type == typeof(TimeSpan))
                {
                    return TimeSpan.TryParse(Value.ToString(), out TimeSpan _);
                }else
                if (type.IsEnum)
                {
                    Enum.Parse(type, Value.ToString());
                }
                else
                if (type == typeof(double) || type == typeof(float))
                    Convert.ChangeType(Value.ToString().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), type);
                else
                    Convert.ChangeType(Value, type);
            }
        }
        catch
        {
            return false;
        }
        return true;
    }
}

public class RuleGroupDto : RuleBaseDto
{
    public SignalTriggerRuleGroupCondition Condition { get; set; }
    public List<RuleBaseDto> Children { get; set; }

    public RuleGroupDto()
        : base()
    {
    }

    public RuleGroupDto(RuleGroupEntity ruleGroupEntity)
        : base(ruleGroupEntity)
    {
        // Or maps to Any; otherwise all children must hold.
        Condition = ruleGroupEntity.Or ? SignalTriggerRuleGroupCondition.Any : SignalTriggerRuleGroupCondition.All;
        Children = new List<RuleBaseDto>();
        var equipmentRuleEntities = ruleGroupEntity.Childs.OfType<RuleEntityBase>().OrderBy(c => c.Id).ToList();
        var ruleGroupEntities = ruleGroupEntity.Childs.OfType<RuleGroupEntity>().OrderBy(c => c.Id).ToList();
        var ruleEntities = new List<RuleBaseEntity>(equipmentRuleEntities);
        ruleEntities.AddRange(ruleGroupEntities);
        // Leaf rules and nested groups are merged and sorted by Id, so they interleave in Id
        // order. OrderBy is stable, so on equal Ids leaf rules come before groups.
        foreach (var ruleBaseEntity in ruleEntities.OrderBy(rb => rb.Id).ToList())
        {
            AddRule(ruleBaseEntity);
        }
    }

    private void AddRule(RuleBaseEntity ruleBaseEntity)
    {
        switch (ruleBaseEntity)
        {
            case RuleEntityBase ruleBase:
                Children.Add(new RuleDto(ruleBase));
                break;
            case RuleGroupEntity ruleGroup:
                Children.Add(new RuleGroupDto(ruleGroup));
                break;
            // Entities of any other type are dropped without adding a child.
            default:
                return;
        }
    }

    /// <summary>
    /// Children must be set before this is called. An empty group is valid, and the first invalid
    /// child ends the walk.
    /// </summary>
    public override bool IsValid()
    {
        foreach (var child in Children)
        {
            if (!child.IsValid())
                return false;
        }
        return true;
    }
}
