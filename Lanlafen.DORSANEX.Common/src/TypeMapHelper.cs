/*
 * Maps a .NET type to its TypedValueTypeInfo member by testing it against each supported scalar
 * type, then each one-dimensional array of those same types, and returns at the first exact match.
 * Comparison is by Type identity, so a subclass, a nullable type such as int?, a List<int> or a
 * jagged int[][] matches no branch and yields the enum's default value.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// Typed Value Type mapping helpter class.
  /// </summary>
  public static class TypeMapHelper
  {
    /// <summary>
    /// Converts system type to driver's <see cref="TypedValueTypeInfo"/> type.
    /// </summary>
    /// <param name="type">System type</param>
    /// <returns><see cref="TypedValueTypeInfo"/>, which marks specified .Net type, or the default value for unsupported types.</returns>
    public static TypedValueTypeInfo Map(Type type)
    {
      // Each test uses == on Type, so at most one branch can match and the order of the checks
      // does not change the result.
      if(type == typeof(bool)) {
        return TypedValueTypeInfo.Boolean;
      }

      if(type == typeof(byte)) {
        return TypedValueTypeInfo.Byte;
      }

      if(type == typeof(sbyte)) {
        return TypedValueTypeInfo.Sbyte;
      }

      if(type == typeof(short)) {
        return TypedValueTypeInfo.Short;
      }

      if(type == typeof(ushort)) {
        return TypedValueTypeInfo.Ushort;
      }

      if(type == typeof(int)) {
        return TypedValueTypeInfo.Int;
      }

      if(type == typeof(uint)) {
        return TypedValueTypeInfo.Uint;
      }

      if(type == typeof(long)) {
        return TypedValueTypeInfo.Long;
      }

      if(type == typeof(ulong)) {
        return TypedValueTypeInfo.Ulong;
      }

      if(type == typeof(float)) {
        return TypedValueTypeInfo.Float;
      }

      if(type == typeof(double)) {
        return TypedValueTypeInfo.Double;
      }

      if(type == typeof(decimal)) {
        return TypedValueTypeInfo.Decimal;
      }

      // String is a reference type but is grouped with the scalars; string[] maps to StringArray
      // below.
      if(type == typeof(string)) {
        return TypedValueTypeInfo.String;
      }

      if(type == typeof(DateTime)) {
        return TypedValueTypeInfo.DateTime;
      }

      if(type == typeof(TimeSpan)) {
        return TypedValueTypeInfo.TimeSpan;
      }

      // The array branches mirror the scalar list one for one; only single-dimension arrays
      // written as T[] equal these types, so a bool[,] falls through to the default.
      if(type == typeof(bool[])) {
        return TypedValueTypeInfo.BooleanArray;
      }

      if(type == typeof(byte[])) {
        return TypedValueTypeInfo.ByteArray;
      }

      if(type == typeof(sbyte[])) {
        return TypedValueTypeInfo.SbyteArray;
      }

      if(type == typeof(short[])) {
        return TypedValueTypeInfo.ShortArray;
      }

      if(type == typeof(ushort[])) {
        return TypedValueTypeInfo.UshortArray;
      }

      if(type == typeof(int[])) {
        return TypedValueTypeInfo.IntArray;
      }

      if(type == typeof(uint[])) {
        return TypedValueTypeInfo.UintArray;
      }

      if(type == typeof(long[])) {
        return TypedValueTypeInfo.LongArray;
      }

      if(type == typeof(ulong[])) {
        return TypedValueTypeInfo.UlongArray;
      }

      if(type == typeof(float[])) {
        return TypedValueTypeInfo.FloatArray;
      }

      if(type == typeof(double[])) {
        return TypedValueTypeInfo.DoubleArray;
      }

      if(type == typeof(decimal[])) {
        return TypedValueTypeInfo.DecimalArray;
      }

      if(type == typeof(string[])) {
        return TypedValueTypeInfo.StringArray;
      }

      if(type == typeof(DateTime[])) {
        return TypedValueTypeInfo.DateTimeArray;
      }

      if(type == typeof(TimeSpan[])) {
        return TypedValueTypeInfo.TimeSpanArray;
      }

      // A null argument also reaches this line, because null compared with any typeof result is
      // false.
      return default;
    }
  }
}
