// Stand-in for Microsoft.PowerFx.Types' FormulaValue and its kinds (plain values, blanks, option set values,
// untyped objects), and for IUntypedObject / UntypedObjectBase, through which a host hands any object in.
using System.Diagnostics.CodeAnalysis;

namespace Microsoft.PowerFx.Types;

public abstract class FormulaValue
{
  public FormulaType Type { get; }

  private protected FormulaValue(FormulaType type) => Type = type;

  /// <summary>The value as a plain .NET object; a blank gives null.</summary>
  public abstract object ToObject();

  public static FormulaValue New(bool value) => new PrimitiveValue(FormulaType.Boolean, value);
  public static FormulaValue New(DateTime value) => new PrimitiveValue(FormulaType.DateTime, value);
  public static FormulaValue New(decimal value) => new PrimitiveValue(FormulaType.Decimal, value);
  public static FormulaValue New(double value) => new PrimitiveValue(FormulaType.Number, value);
  public static FormulaValue New(string value) => new PrimitiveValue(FormulaType.String, value);
  public static FormulaValue New(IUntypedObject value) => new UntypedObjectValue(value);
  public static FormulaValue NewBlank(FormulaType type) => new BlankValue(type);

  private sealed class PrimitiveValue(FormulaType type, object value) : FormulaValue(type)
  {
    public override object ToObject() => value;
  }

  private sealed class BlankValue(FormulaType type) : FormulaValue(type)
  {
    public override object ToObject() => null;
  }
}

public sealed class OptionSetValue : FormulaValue
{
  public new OptionSetValueType Type => (OptionSetValueType)base.Type;

  /// <summary>The choice's name within its option set.</summary>
  public string Option { get; }

  internal OptionSetValue(OptionSetValueType type, string option) : base(type) => Option = option;

  public override object ToObject() => Option;
}

public sealed class UntypedObjectValue : FormulaValue
{
  public IUntypedObject Impl { get; }

  internal UntypedObjectValue(IUntypedObject impl) : base(FormulaType.UntypedObject) => Impl = impl;

  /// <summary>Gives the wrapped value when the object reports a plain type; false for anything else.</summary>
  public bool TryGetPrimitiveValue([NotNullWhen(true)] out object value)
  {
    value = Impl.Type == FormulaType.Boolean ? Impl.GetBoolean()
      : Impl.Type == FormulaType.Decimal ? Impl.GetDecimal()
      : Impl.Type == FormulaType.Number ? Impl.GetDouble()
      : Impl.Type == FormulaType.String ? Impl.GetString()
      : null;
    return value != null;
  }

  public override object ToObject() => Impl;
}

public interface IUntypedObject
{
  FormulaType Type { get; }
  IUntypedObject this[int index] { get; }
  int GetArrayLength();
  bool GetBoolean();
  decimal GetDecimal();
  double GetDouble();
  string GetString();
  string GetUntypedNumber();
  bool TryGetProperty(string value, out IUntypedObject result);
  bool TryGetPropertyNames(out IEnumerable<string> propertyNames);
}

public abstract class UntypedObjectBase : IUntypedObject
{
  public abstract FormulaType Type { get; }
  public abstract IUntypedObject this[int index] { get; }
  public abstract int GetArrayLength();
  public abstract bool GetBoolean();
  public abstract decimal GetDecimal();
  public abstract double GetDouble();
  public abstract string GetString();
  public abstract string GetUntypedNumber();
  public abstract bool TryGetProperty(string value, out IUntypedObject result);
  public abstract bool TryGetPropertyNames(out IEnumerable<string> propertyNames);
}
