/*
 * Value type tags for typed values: scalar kinds run from Object at 0 to TimeSpan at 15, and array
 * kinds from BooleanArray at 16 to TimeSpanArray at 30.
 */
namespace Lanlafen.DORSANEX.Contracts
{
  public enum TypedValueTypeInfo
  {
    Object,

    Boolean,

    Byte,

    Sbyte,

    Short,

    Ushort,

    Int,

    Uint,

    Long,

    Ulong,

    Float,

    Double,

    Decimal,

    String,

    DateTime,

    TimeSpan,

    /// <summary>
    /// Each array member equals its scalar member plus 15, for example IntArray 21 = Int 6 + 15;
    /// Object has no array counterpart.
    /// </summary>
    BooleanArray,

    ByteArray,

    SbyteArray,

    ShortArray,

    UshortArray,

    IntArray,

    UintArray,

    LongArray,

    UlongArray,

    FloatArray,

    DoubleArray,

    DecimalArray,

    StringArray,

    DateTimeArray,

    TimeSpanArray,
  }
}
