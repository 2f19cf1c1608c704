// Stand-in for Microsoft.PowerFx's OptionSet: a named set of choices that formulas reach as Name.Choice.
using Microsoft.PowerFx.Core.Utils;

namespace Microsoft.PowerFx;

public class OptionSet
{
  internal DName EntityName { get; }

  /// <summary>Choice name to display name.</summary>
  internal IReadOnlyDictionary<DName, DName> Options { get; }

  public OptionSet(string name, IReadOnlyDictionary<DName, DName> options)
  {
    EntityName = new DName(name);
    Options = options;
  }
}
