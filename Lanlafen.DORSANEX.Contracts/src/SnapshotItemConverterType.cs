/*
 * Conversions from a string to a target type for snapshot item values; NotDefined is the zero
 * default, and StrToStr keeps a string.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum SnapshotItemConverterType
{
  NotDefined,

  StrToGuid,

  StrToBool,

  StrToByte,

  StrToSbyte,

  StrToShort,

  StrToUshort,

  StrToInt,

  StrToUint,

  StrToLong,

  StrToUlong,

  StrToFloat,

  StrToDouble,

  StrToDecimal,

  StrToStr,

  StrToDateTime,

  StrToTimeSpan,
}
