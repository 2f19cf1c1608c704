/*
 * Maps CLR types to IndicatorValueType and sorts those categories into numeric or textual ones.
 * GetIndicatorValueType is the single place that turns a runtime type into a category, and the two
 * extension methods then answer questions about a category without looking at types again.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class IndicatorHelper
    {
        /// <summary>
        /// Matches the exact type, so Nullable&lt;int&gt;, decimal or DateTime fall through to
        /// Unknown, as does null. An enum is resolved by its underlying type, so an enum declared
        /// as : byte yields Byte.
        /// </summary>
        public static IndicatorValueType GetIndicatorValueType(Type type)
        {
            if (type == null)
            {
                return IndicatorValueType.Unknown;
            }
            if (type.IsEnum)
            {
                // The recursion ends after one step because an underlying type is never itself an
                // enum.
                return GetIndicatorValueType(type.GetEnumUnderlyingType());
            }
            if (type == typeof(int))
            {
                return IndicatorValueType.Int;
            }
            if (type == typeof(long))
            {
                return IndicatorValueType.Long;
            }
            if (type == typeof(float))
            {
                return IndicatorValueType.Float;
            }
            if (type == typeof(double))
            {
                return IndicatorValueType.Double;
            }
            if (type == typeof(char))
            {
                return IndicatorValueType.Char;
            }
            if (type == typeof(string))
            {
                return IndicatorValueType.String;
            }
            if (type == typeof(bool))
            {
                return IndicatorValueType.Bool;
            }
            if (type == typeof(short))
            {
                return IndicatorValueType.Short;
            }
            if (type == typeof(byte))
            {
                return IndicatorValueType.Byte;
            }
            if (type == typeof(ushort))
            {
                return IndicatorValueType.UShort;
            }
            if (type == typeof(uint))
            {
                return IndicatorValueType.UInt;
            }
            if (type == typeof(ulong))
            {
                return IndicatorValueType.ULong;
            }

            return IndicatorValueType.Unknown;
        }

        /// <summary>
        /// Works as a deny list: every category not named here counts as numeric, including any
        /// member added to the enum later.
        /// </summary>
        public static bool SupportMathOperations(this IndicatorValueType valueType)
        {
            switch (valueType)
            {
                case IndicatorValueType.Char:
                case IndicatorValueType.String:
                case IndicatorValueType.Bool:
                case IndicatorValueType.Unknown:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Only Char and String qualify here, so Bool and Unknown support neither literal nor math
        /// operations.
        /// </summary>
        public static bool SupportLiteralOperations(this IndicatorValueType valueType)
        {
            switch (valueType)
            {
                case IndicatorValueType.Char:
                case IndicatorValueType.String:
                    return true;
                default:
                    return false;
            }
        }
    }
}
