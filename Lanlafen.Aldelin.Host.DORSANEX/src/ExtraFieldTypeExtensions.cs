/*
 * Maps each ExtraFieldType to a .NET type, either as its full name string or as a Type object, and
 * maps such a name string back to the enum value. DateTime fields map to nullable DateTimeOffset,
 * so a name produced by GetTypeName comes back as the same enum value through the string overload.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class ExtraFieldTypeExtensions
{
    public static string GetTypeName(this ExtraFieldType type)
    {
        switch (type)
        {
            case ExtraFieldType.String:
                return typeof(string).FullName;
            case ExtraFieldType.Bool:
                return typeof(bool).FullName;
            case ExtraFieldType.Int:
                return typeof(int).FullName;
            case ExtraFieldType.Long:
                return typeof(long).FullName;
            case ExtraFieldType.Decimal:
                return typeof(decimal).FullName;
            case ExtraFieldType.TimeSpan:
                return typeof(TimeSpan).FullName;
            case ExtraFieldType.DateTime:
                return typeof(DateTimeOffset?).FullName;
            // Undefined and any value without a case get this fixed text instead of a type name.
            default: return "Deleted field type";
        }
    }

    public static Type GetValueType(this ExtraFieldType type)
    {
        switch (type)
        {
            case ExtraFieldType.String:
                return typeof(string);
            case ExtraFieldType.Bool:
                return typeof(bool);
            case ExtraFieldType.Int:
                return typeof(int);
            case ExtraFieldType.Long:
                return typeof(long);
            case ExtraFieldType.Decimal:
                return typeof(decimal);
            case ExtraFieldType.TimeSpan:
                return typeof(TimeSpan);
            case ExtraFieldType.DateTime:
                return typeof(DateTimeOffset?);
            // Unlike GetTypeName, a value without a case gives null here, so callers must check
            // the result before using it.
            default: return null;
        }
    }

    /// <summary>
    /// The reverse mapping compares exact full names; this overload is a plain static method, not
    /// an extension.
    /// </summary>
    public static ExtraFieldType GetValueType(string extraFieldValueType)
    {
        if (extraFieldValueType == typeof(string).FullName)
            return ExtraFieldType.String;
        if (extraFieldValueType == typeof(bool).FullName)
            return ExtraFieldType.Bool;
        if (extraFieldValueType == typeof(int).FullName)
            return ExtraFieldType.Int;
        if (extraFieldValueType == typeof(long).FullName)
            return ExtraFieldType.Long;
        if (extraFieldValueType == typeof(decimal).FullName)
            return ExtraFieldType.Decimal;
        if (extraFieldValueType == typeof(TimeSpan).FullName)
            return ExtraFieldType.TimeSpan;
        // Besides the exact nullable name, any string containing the DateTimeOffset full name
        // matches. A null argument fails every equality check above and then throws at this
        // Contains call.
        if (extraFieldValueType == typeof(DateTimeOffset?).FullName || extraFieldValueType.Contains(typeof(DateTimeOffset).FullName))
            return ExtraFieldType.DateTime;

        // Any other name, including the "Deleted field type" text, gives Undefined.
        return ExtraFieldType.Undefined;
    }
}
