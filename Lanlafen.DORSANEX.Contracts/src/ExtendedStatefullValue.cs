/*
 * A StatefullValue whose value is a string-keyed dictionary of child values, which allows nested
 * records. The indexer wraps null assignments, ToString renders the tree with tab indentation
 * inside braces, and the whole value counts as bad only when it has children and every child is
 * bad.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Lanlafen.DORSANEX.Contracts;

public class ExtendedStatefullValue : StatefullValue
{
  /// <summary>
  /// The cast holds because the public constructor always passes a dictionary to the base.
  /// </summary>
  public Dictionary<string, StatefullValue> Extension => (Dictionary<string, StatefullValue>) Value;

  public ExtendedStatefullValue()
    : base(new Dictionary<string, StatefullValue>()) { }

  private string GetTabs(int tabsCount) => new('\t', tabsCount);

  public StatefullValue this[string key]
  {
    get => Extension[key ?? throw new ArgumentNullException(nameof(key))];
    // A null value is stored as a StatefullValue that wraps null, so no entry is ever null and
    // ToString and IsBad can call into every child.
    set => Extension[key ?? throw new ArgumentNullException(nameof(key))] = (value != null ? value : new StatefullValue(value));
  }

  /// <summary>
  /// A missing key throws from the dictionary, a BadStatefullValue child throws its own message,
  /// and a type mismatch throws InvalidCastException.
  /// </summary>
  public T Get<T>(string key) => (T) this[key].GetUnderlyingValue();

  public string ToString(int tabsCount)
  {
    var tabs = GetTabs(tabsCount);
    var array = Extension.Select(x =>
      tabs + x.Key + ": " + (x.Value is ExtendedStatefullValue ? ((ExtendedStatefullValue) x.Value).ToString(tabsCount + 1) : x.Value.ToString()));
    // Example: with tabsCount 1 and one entry a=1, the result is "{\n\ta: 1\n}". Nested children
    // render with tabsCount+1.
    return "{\n" + string.Join(",\n", array) + '\n' + GetTabs(tabsCount - 1) + '}';
  }

  public override string ToString() => ToString(1);

  public override bool IsBad(out BadStatefullValue badValue) => IsBadEnumeration(Extension.Values, out badValue);
}
