/*
 * Converts named event values to and from the protobuf EventInfoItem, whose oneof holds one value
 * per supported primitive, string, TimeSpan or exception message. AddFieldValue unwraps statefull
 * values and enums, picks the matching field and appends the item to the event's Data;
 * GetFieldValue reads an item back by position and restores the CLR type. Values it can't
 * represent are carried as text and come back as EventValueException.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;
using Microsoft.Extensions.Logging;
using System;
using EventInfo = Lanlafen.DORSANEX.Grpc.ProtoContracts.EventInfo;

namespace Lanlafen.DORSANEX.Grpc.Mapping
{
    public class EventInfoValueSerializer
    {
        public static void AddFieldValue(EventInfo eventInfo, string name, object value, ILogger logger)
        {
            // A bad statefull value is sent as its exception, so only the message survives; a good
            // one is replaced by its inner Value.
            if (value is StatefullValue statefullValue)
            {
                if (statefullValue.IsBad(out BadStatefullValue badStatefullValue))
                    value = badStatefullValue.AsException();
                else
                    value = (statefullValue).Value;
            }

            // Null values add no item, so Data positions can fall behind the positions in the
            // caller's Names array.
            if (value == null)
                return;

            var type = value.GetType();

            // Enums are sent as their underlying number: an int-based enum member with value 3
            // becomes int 3 and is stored in Int32Value, so reading it back yields an int, not the
            // enum.
            if (type.IsEnum)
            {
                var underlyingType = type.GetEnumUnderlyingType(); // get the underlying type
                value = Convert.ChangeType(value, underlyingType); // convert the enum enum value to its underlying value
            }

            var item = new EventInfoItem { Name = name };
            // Each case matches only a value boxed as exactly that type, which is why enums are
            // converted first.
            switch (value) // try serialize
            {
                case bool b:
                    item.BoolValue = b;
                    break;

                case sbyte i08:
                    item.SbyteValue = i08;
                    break;

                case short i16:
                    item.Int16Value = i16;
                    break;

                case int i32:
                    item.Int32Value = i32;
                    break;

                case long i64:
                    item.Int64Value = i64;
                    break;

                case byte u8:
                    item.ByteValue = u8;
                    break;

                case ushort u16:
                    item.Uint16Value = u16;
                    break;

                case uint u32:
                    item.Uint32Value = u32;
                    break;

                case ulong u64:
                    item.Uint64Value = u64;
                    break;

                case char c:
                    item.CharValue = c;
                    break;

                case string s:
                    item.StringValue = s;
                    break;

                case float f:
                    item.FloatValue = f;
                    break;

                case double d:
                    item.DoubleValue = d;
                    break;

                // TimeSpan is sent as fractional total milliseconds: 1.5 seconds becomes 1500.0.
                case TimeSpan ts:
                    item.TimeSpanValue = ts.TotalMilliseconds;
                    break;

                case Exception ex:
                    item.ExceptionValue = ex.Message;
                    break;

                // Types with no field, such as decimal or DateTime, are kept as a text marker and
                // logged, so the event is still sent.
                default:
                    item.UnsupportedValue = $"Unsupported type {type}";
                    logger.LogWarning($"Unsupported type {type}, driver:{eventInfo.DriverIdentifier} state:{eventInfo.StateName}({eventInfo.Class}:{eventInfo.Number}) field:{name}");
                    break;
            }

            eventInfo.Data.Add(item);
        }

        /// <summary>
        /// index must be a valid position in Data, otherwise the indexer throws; unsupported
        /// markers are logged and returned as exceptions rather than thrown.
        /// </summary>
        public static object GetFieldValue(EventInfo eventInfo, int index, ILogger logger)
        {
            var item = eventInfo.Data[index];
            switch (item.ValueCase)
            {
                case EventInfoItem.ValueOneofCase.BoolValue:
                    return item.BoolValue;

                // The casts narrow the wire fields back to the small CLR types the sender had, for
                // example an sbyte of -5 returns as sbyte -5.
                case EventInfoItem.ValueOneofCase.SbyteValue:
                    return (sbyte)item.SbyteValue;

                case EventInfoItem.ValueOneofCase.Int16Value:
                    return (short)item.Int16Value;

                case EventInfoItem.ValueOneofCase.Int32Value:
                    return item.Int32Value;

                case EventInfoItem.ValueOneofCase.Int64Value:
                    return item.Int64Value;

                case EventInfoItem.ValueOneofCase.ByteValue:
                    return (byte)item.ByteValue;

                case EventInfoItem.ValueOneofCase.Uint16Value:
                    return (ushort)item.Uint16Value;

                case EventInfoItem.ValueOneofCase.Uint32Value:
                    return item.Uint32Value;

                case EventInfoItem.ValueOneofCase.Uint64Value:
                    return item.Uint64Value;

                case EventInfoItem.ValueOneofCase.CharValue:
                    return (char)item.CharValue;

                case EventInfoItem.ValueOneofCase.StringValue:
                    return item.StringValue;

                case EventInfoItem.ValueOneofCase.FloatValue:
                    return item.FloatValue;

                case EventInfoItem.ValueOneofCase.DoubleValue:
                    return item.DoubleValue;

                case EventInfoItem.ValueOneofCase.TimeSpanValue:
                    // Milliseconds go back to a TimeSpan, reversing the conversion in
                    // AddFieldValue.
                    return TimeSpan.FromMilliseconds(item.TimeSpanValue);

                case EventInfoItem.ValueOneofCase.ExceptionValue:
                    return new EventValueException(item.ExceptionValue);

                case EventInfoItem.ValueOneofCase.UnsupportedValue:
                    logger.LogWarning($"{item.UnsupportedValue}, driver:{eventInfo.DriverIdentifier} state:{eventInfo.StateName}({eventInfo.Class}:{eventInfo.Number}) field:{eventInfo.Data[index].Name}");
                    return new EventValueException(item.UnsupportedValue);

                // Reached for ValueCase.None, when no value was set, or for any case not listed
                // above.
                default:
                    logger.LogWarning($"Unsupported type {item.ValueCase}, driver:{eventInfo.DriverIdentifier} state:{eventInfo.StateName}({eventInfo.Class}:{eventInfo.Number}) field:{eventInfo.Data[index].Name}");
                    return new EventValueException($"Unsupported type {item.ValueCase}");
            }
        }
    }
}
