/*
 * Tool-id generators, described at two levels. The plain classes hold only the scalar fields of a
 * generator, rule or parameter, and each Full subclass adds the collections of its children, so a
 * whole generator can travel as one object graph. Every plain class has a copy constructor that
 * copies its scalar fields and chains to its base. Each Full class has one that takes a plain
 * instance and leaves its child collections null until they are set separately. ToolIdGeneratorDto
 * and GeneratedToolIdDto carry a produced value with a reduced view of its generator.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

/// <summary>
/// The generator together with its rules: one default rule, one composite rule, and any number of
/// root-item and class-item rules.
/// </summary>
public class FullToolIdGenerator : ToolIdGenerator
{
    public FullToolIdGeneratorDefaultRule? DefaultRule { get; set; }

    public FullToolIdGeneratorCompositeRule? CompositeRule { get; set; }

    public IEnumerable<FullToolIdGeneratorRootItemRule>? RootItemRules { get; set; }
    
    public IEnumerable<FullToolIdGeneratorClassItemRule>? ClassItemRules { get; set; }

    public FullToolIdGenerator() { }
    
    /// <summary>
    /// Copies the seven scalar fields of source; DefaultRule, CompositeRule and both rule lists
    /// stay null.
    /// </summary>
    public FullToolIdGenerator(ToolIdGenerator source) : base(source) { }
}

/// <summary>
/// A class-item rule with its parameters, each either a constant or a property reference.
/// </summary>
public class FullToolIdGeneratorClassItemRule : ToolIdGeneratorClassItemRule
{
    public IEnumerable<ToolIdGeneratorConstOrPropertyParameter>? Parameters { get; set; }

    public FullToolIdGeneratorClassItemRule() { }

    public FullToolIdGeneratorClassItemRule(ToolIdGeneratorClassItemRule source) : base(source) { }
}

/// <summary>
/// A composite parameter with its items, each naming a BSU class code and a BSU property code.
/// </summary>
public class FullToolIdGeneratorCompositeParameter : ToolIdGeneratorCompositeParameter
{
    public IEnumerable<ToolIdGeneratorCompositeParameterItem>? Items { get; set; }

    public FullToolIdGeneratorCompositeParameter() { }

    public FullToolIdGeneratorCompositeParameter(ToolIdGeneratorCompositeParameter source) : base(source) { }
}

public class FullToolIdGeneratorCompositeRule : ToolIdGeneratorCompositeRule
{
    public IEnumerable<FullToolIdGeneratorCompositeParameter>? Parameters { get; set; }

    public FullToolIdGeneratorCompositeRule() { }

    public FullToolIdGeneratorCompositeRule(ToolIdGeneratorCompositeRule source) : base(source) { }
}

/// <summary>
/// Default and root-item rules take only constant parameters.
/// </summary>
public class FullToolIdGeneratorDefaultRule : ToolIdGeneratorDefaultRule
{
    public IEnumerable<ToolIdGeneratorConstParameter>? Parameters { get; set; }

    public FullToolIdGeneratorDefaultRule() { }

    public FullToolIdGeneratorDefaultRule(ToolIdGeneratorDefaultRule source) : base(source) { }
}

public class FullToolIdGeneratorRootItemRule : ToolIdGeneratorRootItemRule
{
    public IEnumerable<ToolIdGeneratorConstParameter>? Parameters { get; set; }

    public FullToolIdGeneratorRootItemRule() { }

    public FullToolIdGeneratorRootItemRule(ToolIdGeneratorRootItemRule source) : base(source) { }
}

/// <summary>
/// Abstract base for constant, constant-or-property and composite parameters, holding Id, OwnerId
/// and Order. Its protected copy constructor copies all three, so each derived copy constructor
/// adds only its own fields.
/// </summary>
public abstract class ToolIdGeneratorBaseParameter : IIdContainer
{
    public long Id { get; set; }

    public long OwnerId { get; set; }

    public int Order { get; set; }
    
    protected ToolIdGeneratorBaseParameter() { }
    
    protected ToolIdGeneratorBaseParameter(ToolIdGeneratorBaseParameter source)
    {
        Id = source.Id;
        OwnerId = source.OwnerId;
        Order = source.Order;
    }
}

public class ToolIdGeneratorCompositeParameter : ToolIdGeneratorBaseParameter
{
    public ToolIdGeneratorCompositeParameter() { }

    public ToolIdGeneratorCompositeParameter(ToolIdGeneratorCompositeParameter source) : base(source) { }
}

/// <summary>
/// Stands apart from the parameter base: it has Id and OwnerId but no Order, and copies all four of
/// its fields itself.
/// </summary>
public class ToolIdGeneratorCompositeParameterItem : IIdContainer
{
    public long Id { get; set; }

    public long OwnerId { get; set; }

    public string? BSUClassCode { get; set; }

    public string? BSUPropertyCode { get; set; }

    public ToolIdGeneratorCompositeParameterItem() { }

    public ToolIdGeneratorCompositeParameterItem(ToolIdGeneratorCompositeParameterItem source)
    {
        Id = source.Id;
        OwnerId = source.OwnerId;
        BSUClassCode = source.BSUClassCode;
        BSUPropertyCode = source.BSUPropertyCode;
    }
}

/// <summary>
/// Says whether a const-or-property parameter stands for a constant or a property; the parameter
/// has a field for each, ConstValue and BSUPropertyCode.
/// </summary>
public enum ConstOrPropertyParameterType
{
    Const,
    Property
}

public class ToolIdGeneratorConstOrPropertyParameter : ToolIdGeneratorBaseParameter
{
    public ConstOrPropertyParameterType ParameterType { get; set; }

    public string? ConstValue { get; set; }

    public string? BSUPropertyCode { get; set; }

    public ToolIdGeneratorConstOrPropertyParameter() { }

    /// <summary>
    /// Copies the base fields first, then type, constant and property code, so both value fields
    /// carry over whatever ParameterType says.
    /// </summary>
    public ToolIdGeneratorConstOrPropertyParameter(ToolIdGeneratorConstOrPropertyParameter source) : base(source)
    {
        ParameterType = source.ParameterType;
        ConstValue = source.ConstValue;
        BSUPropertyCode = source.BSUPropertyCode;
    }
}

public class ToolIdGeneratorConstParameter : ToolIdGeneratorBaseParameter
{
    public string? ConstValue { get; set; }

    public ToolIdGeneratorConstParameter() { }

    public ToolIdGeneratorConstParameter(ToolIdGeneratorConstParameter source) : base(source)
    {
        ConstValue = source.ConstValue;
    }
}

/// <summary>
/// Abstract base of the class-item, composite, default and root-item rules, holding Id and OwnerId;
/// unlike parameters, rules carry no Order.
/// </summary>
public abstract class ToolIdGeneratorBaseRule : IIdContainer
{
    public long Id { get; set; }

    public long OwnerId { get; set; }

    protected ToolIdGeneratorBaseRule() { }
    
    protected ToolIdGeneratorBaseRule(ToolIdGeneratorBaseRule source)
    {
        Id = source.Id;
        OwnerId = source.OwnerId;
    }
}

public class ToolIdGeneratorClassItemRule : ToolIdGeneratorBaseRule
{
    public string? BSUClassCode { get; set; }

    public ToolIdGeneratorClassItemRule() { }

    public ToolIdGeneratorClassItemRule(ToolIdGeneratorClassItemRule source) : base(source)
    {
        BSUClassCode = source.BSUClassCode;
    }
}

public class ToolIdGeneratorCompositeRule : ToolIdGeneratorBaseRule
{
    public ToolIdGeneratorCompositeRule() { }

    public ToolIdGeneratorCompositeRule(ToolIdGeneratorCompositeRule source) : base(source) { }
}

public class ToolIdGeneratorDefaultRule : ToolIdGeneratorBaseRule
{
    public ToolIdGeneratorDefaultRule() { }

    public ToolIdGeneratorDefaultRule(ToolIdGeneratorDefaultRule source) : base(source) { }
}

/// <summary>
/// The values are explicit, so reordering the members does not change them. No member has the value
/// 1: Unknown is 0 and the rest run from 2 to 15.
/// </summary>
public enum IsoClassType
{
    Unknown = 0,
    CuttingItemClass = 2,
    ToolItemClass = 3,
    AdaptiveItemClass = 4,
    AssemblyClass = 5,
    Mill = 6,
    DrillingMill = 7,
    DrillingMillingChamferCutter = 8,
    Drill = 9,
    CountersinkingCutter = 10,
    Reamer = 11,
    Thread = 12,
    CenterDrill = 13,
    TurningInsert = 14,
    ToolHolder = 15
}

public class ToolIdGeneratorRootItemRule : ToolIdGeneratorBaseRule
{
    public IsoClassType RootItemClassType { get; set; }

    public ToolIdGeneratorRootItemRule() { }

    public ToolIdGeneratorRootItemRule(ToolIdGeneratorRootItemRule source) : base(source)
    {
        RootItemClassType = source.RootItemClassType;
    }
}

/// <summary>
/// The scalar part of a generator: name, description, default and system flags, a Format string and
/// an int Ident. FullToolIdGenerator builds on it through its base(source) call.
/// </summary>
public class ToolIdGenerator : IIdContainer
{
    public long Id { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }

    public bool IsDefault { get; set; }

    public bool IsSystem { get; set; }

    public string? Format { get; set; }

    public int Ident { get; set; }

    public ToolIdGenerator() { }

    public ToolIdGenerator(ToolIdGenerator source)
    {
        Id = source.Id;
        Name = source.Name;
        Description = source.Description;
        IsDefault = source.IsDefault;
        IsSystem = source.IsSystem;
        Format = source.Format;
        Ident = source.Ident;
    }
}

/// <summary>
/// A reduced generator view with only Id, Ident and IsDefault, without name or format.
/// </summary>
public class ToolIdGeneratorDto : IIdContainer
{
    public long Id { get; set; }

    public int Ident { get; set; }

    public bool IsDefault { get; set; }
}

public class GeneratedToolIdDto
{
    public string? Value { get; set; }

    public ToolIdGeneratorDto? IdGenerator { get; set; }

    /// <summary>
    /// Stores both arguments as given, and either may be null. There is no parameterless
    /// constructor, so an instance always starts from this pair.
    /// </summary>
    public GeneratedToolIdDto(ToolIdGeneratorDto? idGenerator, string? value)
    {
        IdGenerator = idGenerator;
        Value = value;
    }
}
