/*
 * Holds one timestamped indicator reading with its value category, and provides value equality and
 * copying. When no category is given, the constructor infers it from the value's runtime type.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class IndicatorValue : IEquatable<IndicatorValue>, ICloneable
    {
        public DateTimeOffset TimeStamp { get; set; }

        public IndicatorValueType ValueType { get; private set; }
        
        public object Value { get; private set; }

        public bool Equals(IndicatorValue other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Value is compared with object.Equals, so boxed numbers match only when both their
            // type and value match: int 1 and long 1 are different.
            return
                Equals(Value, other.Value) &&
                TimeStamp.Equals(other.TimeStamp) &&
                ValueType.Equals(other.ValueType);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((IndicatorValue)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // ValueType is left out of the hash, which is allowed because equal readings still
                // hash alike.
                return ((Value != null ? Value.GetHashCode() : 0) * 397) ^ TimeStamp.GetHashCode();
            }
        }
        
        /// <summary>
        /// A shallow copy: the new reading refers to the same Value object, but its TimeStamp can
        /// be changed independently.
        /// </summary>
        public object Clone()
        {
            return new IndicatorValue(TimeStamp, Value, ValueType);
        }

        public static bool operator ==(IndicatorValue left, IndicatorValue right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(IndicatorValue left, IndicatorValue right)
        {
            return !Equals(left, right);
        }
        public IndicatorValue(DateTimeOffset timeStamp, object value, IndicatorValueType valueType)
        {
            TimeStamp = timeStamp;
            Value = value;
            // Inference happens only for a non-null value whose type is Unknown; for example, a
            // boxed 5 becomes Int, while null stays Unknown.
            if (valueType == IndicatorValueType.Unknown && value != null)
            {
                valueType = IndicatorHelper.GetIndicatorValueType(value.GetType());
            }
            ValueType = valueType;
        }
    }
}
