// Stand-in for Microsoft.PowerFx's SymbolTable, ISymbolSlot and ReadOnlySymbolValues: the names a formula
// may use (variables and option sets) and a store of values for the variables.
using Microsoft.PowerFx.Types;

namespace Microsoft.PowerFx;

public interface ISymbolSlot
{
  string Name { get; }
  FormulaType Type { get; }
}

public class SymbolTable
{
  private sealed class SymbolSlot(string name, FormulaType type) : ISymbolSlot
  {
    public string Name { get; } = name;
    public FormulaType Type { get; } = type;
  }

  private readonly Dictionary<string, OptionSet> optionSets = new(StringComparer.Ordinal);
  private readonly Dictionary<string, ISymbolSlot> variables = new(StringComparer.Ordinal);

  public void AddOptionSet(OptionSet optionSet)
  {
    EnsureNameIsFree(optionSet.EntityName.Value);
    optionSets.Add(optionSet.EntityName.Value, optionSet);
  }

  /// <summary>A blank name, or one that already names a variable or option set here, is refused.</summary>
  public ISymbolSlot AddVariable(string name, FormulaType type)
  {
    EnsureNameIsFree(name);
    var slot = new SymbolSlot(name, type);
    variables.Add(name, slot);
    return slot;
  }

  public ReadOnlySymbolValues CreateValues() => new();

  internal bool TryGetOptionSet(string name, out OptionSet optionSet) => optionSets.TryGetValue(name, out optionSet);
  internal bool ContainsVariable(string name) => variables.ContainsKey(name);
  internal IEnumerable<string> VariableNames => variables.Keys;
  internal IEnumerable<string> OptionSetNames => optionSets.Keys;

  private void EnsureNameIsFree(string name)
  {
    if (string.IsNullOrWhiteSpace(name))
      throw new ArgumentException("A symbol name cannot be blank.", nameof(name));
    if (variables.ContainsKey(name) || optionSets.ContainsKey(name))
      throw new InvalidOperationException($"Name '{name}' is already defined in this symbol table.");
  }
}

public class ReadOnlySymbolValues
{
  private readonly Dictionary<ISymbolSlot, FormulaValue> values = new();

  internal ReadOnlySymbolValues()
  {
  }

  public void Set(ISymbolSlot slot, FormulaValue value) => values[slot] = value;
}
