// Stand-in for Microsoft.PowerFx.Types' FormulaType and OptionSetValueType: the value types a variable can have.
using Microsoft.PowerFx.Core.Utils;

namespace Microsoft.PowerFx.Types;

public class FormulaType
{
  public static FormulaType Boolean { get; } = new("Boolean");
  public static FormulaType DateTime { get; } = new("DateTime");
  public static FormulaType Decimal { get; } = new("Decimal");
  public static FormulaType Number { get; } = new("Number");
  public static FormulaType String { get; } = new("String");
  public static FormulaType UntypedObject { get; } = new("UntypedObject");

  private readonly string name;

  private protected FormulaType(string name) => this.name = name;

  public override string ToString() => name;
}

public sealed class OptionSetValueType : FormulaType
{
  public DName OptionSetName { get; }

  internal OptionSetValueType(DName optionSetName) : base(optionSetName.Value) => OptionSetName = optionSetName;
}
