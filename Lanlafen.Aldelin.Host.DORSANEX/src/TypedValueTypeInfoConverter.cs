/*
 * Maps a value's kind to an HTML5 input type string, either from a TypedValueTypeInfo enum member
 * or from a CLR Type. Booleans give "checkbox", the integer and floating-point kinds give
 * "number", dates give "dateTime", and anything else falls back to "text"; only the Type overload
 * also returns "time" for TimeSpan.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class TypedValueTypeInfoConverter
    {
        /// <summary>
        /// Holds both plain and nullable date types, so a DateTime? property still gets a date
        /// input.
        /// </summary>
        private static readonly HashSet<Type> DateTimeTypes = new HashSet<Type>
            {
                typeof(DateTime),
                typeof(DateTimeOffset),
                typeof(DateTime?),
                typeof(DateTimeOffset?),
            };

        public static string GetHtml5Type(TypedValueTypeInfo typedValueTypeInfo)
        {
            // Default for every enum member not listed below.
            var type = "text";

            switch (typedValueTypeInfo)
            {
                case TypedValueTypeInfo.Boolean:
                    type = "checkbox";
                    break;

                case TypedValueTypeInfo.Byte:
                case TypedValueTypeInfo.Sbyte:
                case TypedValueTypeInfo.Short:
                case TypedValueTypeInfo.Ushort:
                case TypedValueTypeInfo.Int:
                case TypedValueTypeInfo.Uint:
                case TypedValueTypeInfo.Long:
                case TypedValueTypeInfo.Ulong:
                case TypedValueTypeInfo.Float:
                case TypedValueTypeInfo.Double:
                case TypedValueTypeInfo.Decimal:
                    type = "number";
                    break;

                // Only DateTime maps to a date input here; the Type overload also covers
                // nullable dates and TimeSpan.
                case TypedValueTypeInfo.DateTime:
                    type = "dateTime";
                    break;
            }

            return type;
        }

        public static string GetHtml5Type(Type type)
        {
            // Exact type comparison: bool? is not matched here and ends up as "text".
            if (type == typeof(bool))
                return "checkbox";
            if (DateTimeTypes.Contains(type))
                return "dateTime";
            if (type == typeof(TimeSpan))
                return "time";
            // Only the non-nullable numeric types match; int? and other nullable numbers fall
            // through to "text".
            if (type == typeof(byte) 
                || type == typeof(sbyte) 
                || type == typeof(short) 
                || type == typeof(ushort) 
                || type == typeof(int) 
                || type == typeof(uint) 
                || type == typeof(long) 
                || type == typeof(ulong) 
                || type == typeof(float) 
                || type == typeof(double) 
                || type == typeof(decimal))
                return "number";
            return "text";
        }
    }
}
