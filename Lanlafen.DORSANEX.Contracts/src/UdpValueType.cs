using System;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Контракт на тип данных для передачи по UDP протоколу.
/// </summary>
[Flags]
public enum UdpValueType : byte
{
  /// <summary>
  /// Маска для определения одиночного значения или массива.
  /// </summary>
  Array_Flag  = 0x80,

  /// <summary>
  /// Битовая маска типа данных.
  /// </summary>
  TypeMask    = 0x78,

  /// <summary>
  /// Тип данных "отсутствует".
  /// </summary>
  Type_None   = 0x00 << 3,
  
  /// <summary>
  /// Тип данных "знаковое целое число".
  /// </summary>
  Type_SignedInteger   = 0x01 << 3,
  
  /// <summary>
  /// Тип данных "беззнаковое целое число".
  /// </summary>
  Type_UnsignedInteger   = 0x02 << 3,
  
  /// <summary>
  /// Тип данных "число с плавающей точкой".
  /// </summary>
  Type_FloatingPoint   = 0x03 << 3,
  
  /// <summary>
  /// Тип данных "Guid".
  /// </summary>
  Type_Guid   = 0x04 << 3,
  
  /// <summary>
  /// Тип данных "строка".
  /// </summary>
  Type_String   = 0x05 << 3,
  
  /// <summary>
  /// Тип данных "DateTime".
  /// </summary>
  Type_DateTime   = 0x06 << 3,
  
  /// <summary>
  /// Тип данных "TimeSpan".
  /// </summary>
  Type_TimeSpan   = 0x07 << 3,
  
  /// <summary>
  /// Тип данных "ошибка".
  /// </summary>
  Type_Error   = 0x0F << 3,

  /// <summary>
  /// Битовая маска размера данных.
  /// </summary>
  BitMask    = 0x07,

  /// <summary>
  /// Размер данных - 1 бит.
  /// </summary>
  Bit1       = 0x00,

  /// <summary>
  /// Размер данных - 8 бит.
  /// </summary>
  Bit8       = 0x01,

  /// <summary>
  /// Размер данных - 16 бит.
  /// </summary>
  Bit16      = 0x02,

  /// <summary>
  /// Размер данных - 32 бит.
  /// </summary>
  Bit32      = 0x03,

  /// <summary>
  /// Размер данных - 64 бит.
  /// </summary>
  Bit64      = 0x04,

  /// <summary>
  /// Размер данных - 128 бит.
  /// </summary>
  Bit128     = 0x05,

  /// <summary>
  /// None is 0, the same value as Type_None and Bit1. A zero byte therefore decodes as no type, not
  /// array, 1-bit size.
  /// </summary>
  None = Type_None,
  /// <summary>
  /// Error equals 0x78, every type bit set, which is also the value of TypeMask. Masking a type out
  /// of a value therefore yields Error when all four type bits are set.
  /// </summary>
  Error = Type_Error,
  Guid = Type_Guid,
  
  /// <summary>
  /// Bool uses the 1-bit size under the unsigned type, so 0x10 | 0x00 = 0x10.
  /// </summary>
  Bool = Type_UnsignedInteger | Bit1,
  Byte = Type_UnsignedInteger | Bit8,
  Sbyte = Type_SignedInteger | Bit8,
  Short = Type_SignedInteger | Bit16,
  Ushort = Type_UnsignedInteger | Bit16,
  /// <summary>
  /// Int = 0x08 | 0x03 = 0x0B, and IntArray below adds Array_Flag to give 0x8B.
  /// </summary>
  Int = Type_SignedInteger | Bit32,
  Uint = Type_UnsignedInteger | Bit32,
  Long = Type_SignedInteger | Bit64,
  Ulong = Type_UnsignedInteger | Bit64,
  Float = Type_FloatingPoint | Bit32,
  Double = Type_FloatingPoint | Bit64,
  /// <summary>
  /// Decimal = 0x18 | 0x05 = 0x1D. The 128-bit size code 5 still fits inside BitMask (0x07).
  /// </summary>
  Decimal = Type_FloatingPoint | Bit128,
  /// <summary>
  /// String, DateTime and TimeSpan carry size code 0 because their size is not encoded in these
  /// bits.
  /// </summary>
  String = Type_String,
  DateTime = Type_DateTime,
  TimeSpan = Type_TimeSpan,
  /// <summary>
  /// Every array member sets only bit 7 on top of its scalar value, so clearing Array_Flag gives
  /// back the element type.
  /// </summary>
  GuidArray = Guid | Array_Flag,
  BoolArray= Bool | Array_Flag,
  ByteArray = Byte | Array_Flag,
  SbyteArray = Sbyte | Array_Flag,
  ShortArray = Short | Array_Flag,
  UshortArray = Ushort | Array_Flag,
  IntArray = Int | Array_Flag,
  UintArray = Uint | Array_Flag,
  LongArray = Long | Array_Flag,
  UlongArray = Ulong | Array_Flag,
  FloatArray = Float | Array_Flag,
  DoubleArray = Double | Array_Flag,
  DecimalArray = Decimal | Array_Flag,
  StringArray = String | Array_Flag,
  DateTimeArray = DateTime | Array_Flag,
  TimeSpanArray = TimeSpan | Array_Flag,
}
