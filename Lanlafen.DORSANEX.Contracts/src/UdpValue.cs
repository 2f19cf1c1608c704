/*
 * Pairs a value with a byte tag that names its type, covering scalars, strings, dates, spans,
 * GUIDs and arrays of each.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public enum UdpFormatterTypes : byte
  {
    /// <summary>
    /// The values after None run on implicitly from 0, so inserting a member renumbers every later
    /// one.
    /// </summary>
    None = 0,
    NotSupported,
    Error,
    Guid,
    Bool,
    Byte, Sbyte,
    Short, Ushort,
    Int, Uint,
    Long, Ulong,
    Float, Double, Decimal,
    String,
    DateTime,
    TimeSpan,
    GuidArray,
    BoolArray,
    ByteArray, SbyteArray,
    ShortArray, UshortArray,
    IntArray, UintArray,
    LongArray,UlongArray,
    FloatArray, DoubleArray, DecimalArray,
    StringArray,
    DateTimeArray,
    TimeSpanArray,
  }

  public class UdpValue
  {
    public UdpFormatterTypes ValueType { get; set; }
    public object Value { get; set; }
  }
}
