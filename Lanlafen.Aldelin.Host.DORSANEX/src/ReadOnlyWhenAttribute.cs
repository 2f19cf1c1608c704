using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Makes the field read-only while the value at the property path (ValuePath, read from the
    /// object itself) equals Value, of type ValueType.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ReadOnlyWhenAttribute : Attribute
    {
        public Type ValueType { get; }

        public object Value { get; }

        public string[] ValuePath { get; }

        public ReadOnlyWhenAttribute(Type valueType, object value, params string[] valuePath)
        {
            ValueType = valueType;
            Value = value;
            ValuePath = valuePath;
        }
    }
}
