/*
 * Wraps a value that may represent a failure. BadStatefullValue marks an error, and
 * ExtendedStatefullValue holds a dictionary of children. IsBad walks arrays and dictionaries and
 * treats them as bad only when every element is a bad StatefullValue; the out parameter then
 * returns the last element checked.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;


namespace Lanlafen.DORSANEX.Contracts;

[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(BadStatefullValue))]
[KnownType(typeof(ExtendedStatefullValue))]
public class StatefullValue
{
  private const string NULL = "null";

  public object Value { get; private set; }

  public virtual object GetUnderlyingValue() => Value;

  public StatefullValue(object value)
  {
    // Direct nesting is refused; subclasses set their own state through the protected constructor
    // instead.
    if (value is StatefullValue) {
      throw new InvalidOperationException($"Creating statefull value from statefull value is prohibited. Source StatefullValue: {value}");
    }
    Value = value;
  }

  protected StatefullValue() { }

  public override string ToString()
  {
    if (Value is Array array) {
      // Example: an int array {1, 2} prints "[1, 2]", and a null element prints "null".
      return "[" + string.Join(", ", array.Cast<object>().Select(x => x?.ToString() ?? NULL)) + ']';
    }
    return Value?.ToString() ?? NULL;
  }

  protected bool IsBadEnumeration(IEnumerable values, out BadStatefullValue badValue)
  {
    badValue = null;
    var items = values.Cast<object>();
    // An empty collection counts as not bad, because All over no elements would return true.
    if (!items.Any()) {
      return false;
    }

    BadStatefullValue lastBadValue = null;
    // All stops at the first element that is not bad, so lastBadValue is passed out only when
    // every element was bad. A non-StatefullValue element counts as not bad.
    var result = items.Select(x => (x is StatefullValue value && value.IsBad(out lastBadValue))).All(x => x);
    if (result) {
      badValue = lastBadValue;
    }
    return result;
  }

  public virtual bool IsBad(out BadStatefullValue badValue)
  {
    badValue = null;
    if (Value is StatefullValue statefullValue) {
      return statefullValue.IsBad(out badValue);
    }

    // A plain value that is not an array is never bad.
    return Value is Array array && IsBadEnumeration(array, out badValue);
  }

  public bool IsBad() => IsBad(out _);
}
