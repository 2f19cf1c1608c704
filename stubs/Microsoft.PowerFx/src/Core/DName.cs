// Stand-in for Microsoft.PowerFx's DName: a name as the formula language sees it, compared by its text.
namespace Microsoft.PowerFx.Core.Utils;

public readonly struct DName : IEquatable<DName>
{
  public string Value { get; }

  public DName(string value) => Value = value;

  public bool Equals(DName other) => string.Equals(Value, other.Value, StringComparison.Ordinal);
  public override bool Equals(object obj) => obj is DName other && Equals(other);
  public override int GetHashCode() => Value == null ? 0 : StringComparer.Ordinal.GetHashCode(Value);
  public override string ToString() => Value;
}
