/*
 * Represents a failed value whose text is the error message: reading its underlying value throws
 * that message as an exception, it always reports itself as bad, and a null message is refused.
 */
using System;


namespace Lanlafen.DORSANEX.Contracts;

public class BadStatefullValue : StatefullValue
{
  public override object GetUnderlyingValue() { throw AsException(); }

  public BadStatefullValue(string value) : base(value ?? throw new ArgumentNullException(nameof(value))) { }

  private BadStatefullValue() { }

  public Exception AsException() => new((string) Value);

  public override bool IsBad(out BadStatefullValue badValue)
  {
    badValue = this;
    return true;
  }
}
