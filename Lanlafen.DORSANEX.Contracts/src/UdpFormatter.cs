/*
 * Encodes single values into a caller-supplied byte array as a one-byte UdpValueType tag followed
 * by a payload, and decodes them back. The static constructor builds two serializer tables, one
 * keyed by CLR type for writing and one keyed by tag for reading. Serialize picks a serializer by
 * the value's runtime type, and that serializer writes the tag itself. Deserialize reads the tag
 * and then lets the matching serializer read only the payload. Both advance the shared ref offset,
 * so a message must be parsed with calls in the same order it was built. Strings and arrays whose
 * payload exceeds 2048 bytes are written as a negative length with no payload, and reading one
 * yields a shared "Data too big" exception object instead of the value.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Text;

namespace Lanlafen.DORSANEX.Contracts;

public static class UdpFormatter
{
    public const int Magic1 = 0x12345678;
    public const int Magic2 = 0x45678901;

    /// <summary>
    /// Per-value payload cap for strings and arrays: larger payloads are replaced by a negated
    /// length, and readers also use it to bound element counts before allocating.
    /// </summary>
    private const int ItemMaxSizeBytes = 2048;

    private const int GuidSize = 16;
    /// <summary>
    /// Returned as the decoded value wherever the writer emitted a negative length; one instance is
    /// shared by every such read.
    /// </summary>
    private static readonly Exception dataTooBig = new InvalidDataException("Data too big");

    /// <summary>
    /// Filled only by Register in the static constructor and only read afterwards; the first map
    /// serves Serialize and the second serves Deserialize.
    /// </summary>
    private static readonly Dictionary<Type, ItemSerializerBase> SerializerBySystemType = new();
    private static readonly Dictionary<UdpValueType, ItemSerializerBase> SerializerByType = new();

    static UdpFormatter()
    {
        Register(new ItemSerializerBinary<Guid>(UdpValueType.Type_Guid, GuidSize, WriteGuid, ReadGuid));
        // bool is written as 255 or 0 and read back as true for any nonzero byte.
        Register(new ItemSerializer<bool>(UdpValueType.Type_UnsignedInteger,
            (value, buf, off) => {
                buf[off] = value ? (byte) 255 : (byte) 0;
                return 1;
            },
            (buf, off) => (buf[off] != 0, 1)));
        Register(new ItemSerializer<byte>(UdpValueType.Byte,
            (value, buf, off) => {
                buf[off] = value;
                return 1;
            },
            (buf, off) => (buf[off], 1)));
        Register(new ItemSerializer<sbyte>(UdpValueType.Sbyte,
            (value, buf, off) => {
                buf[off] = (byte) value;
                return 1;
            },
            (buf, off) => ((sbyte) buf[off], 1)));
        Register(new ItemSerializerBinary<short>(UdpValueType.Short, 2, BinaryPrimitives.WriteInt16LittleEndian, BinaryPrimitives.ReadInt16LittleEndian));
        Register(new ItemSerializerBinary<int>(UdpValueType.Int, 4, BinaryPrimitives.WriteInt32LittleEndian, BinaryPrimitives.ReadInt32LittleEndian));
        Register(new ItemSerializerBinary<long>(UdpValueType.Long, 8, BinaryPrimitives.WriteInt64LittleEndian, BinaryPrimitives.ReadInt64LittleEndian));
        Register(new ItemSerializerBinary<ushort>(UdpValueType.Ushort, 2, BinaryPrimitives.WriteUInt16LittleEndian, BinaryPrimitives.ReadUInt16LittleEndian));
        Register(new ItemSerializerBinary<uint>(UdpValueType.Uint, 4, BinaryPrimitives.WriteUInt32LittleEndian, BinaryPrimitives.ReadUInt32LittleEndian));
        Register(new ItemSerializerBinary<ulong>(UdpValueType.Ulong, 8, BinaryPrimitives.WriteUInt64LittleEndian, BinaryPrimitives.ReadUInt64LittleEndian));
        Register(new ItemSerializerBinary<float>(UdpValueType.Float, 4, BinaryPrimitives.WriteSingleLittleEndian, BinaryPrimitives.ReadSingleLittleEndian));
        Register(new ItemSerializerBinary<double>(UdpValueType.Double, 8, BinaryPrimitives.WriteDoubleLittleEndian, BinaryPrimitives.ReadDoubleLittleEndian));
        // decimal takes 16 bytes, the four 32-bit parts produced by decimal.GetBits.
        Register(new ItemSerializerBinary<decimal>(UdpValueType.Decimal, GuidSize, WriteDecimal, ReadDecimal));
        Register(new ItemSerializerBinary<DateTime>(UdpValueType.Type_DateTime, 8, WriteDateTime, ReadDateTime));
        Register(new ItemSerializerBinary<TimeSpan>(UdpValueType.Type_TimeSpan, 8, WriteTimeSpan, ReadTimeSpan));
        // The inner delegates report how many bytes they wrote or read, taken from how far
        // SerializeString or DeserializeString moved the local position, because ItemSerializer
        // adds that count to the caller's offset.
        Register(new ItemSerializer<string>(UdpValueType.Type_String,
            (value, buf, off) => {
                var pos = off;
                SerializeString(value, buf, ref pos);
                return pos - off;
            },
            (buf, off) => {
                var pos = off;
                return (DeserializeString(buf, ref pos), pos - off);
            }));

        // Array entries reuse the element tag with Array_Flag added by their constructors, so they
        // don't collide with the scalar entries in the tag map.
        Register(new ItemSerializerArrayMap<Guid>(UdpValueType.Type_Guid, GuidSize, WriteGuid, ReadGuid));
        Register(new ItemSerializerArray<bool>(UdpValueType.Type_UnsignedInteger, 1));
        Register(new ItemSerializerArray<byte>(UdpValueType.Byte, 1));
        Register(new ItemSerializerArray<sbyte>(UdpValueType.Sbyte, 1));
        Register(new ItemSerializerArray<short>(UdpValueType.Short, 2));
        Register(new ItemSerializerArray<int>(UdpValueType.Int, 4));
        Register(new ItemSerializerArray<long>(UdpValueType.Long, 8));
        Register(new ItemSerializerArray<ushort>(UdpValueType.Ushort, 2));
        Register(new ItemSerializerArray<uint>(UdpValueType.Uint, 4));
        Register(new ItemSerializerArray<ulong>(UdpValueType.Ulong, 8));
        Register(new ItemSerializerArray<float>(UdpValueType.Float, 4));
        Register(new ItemSerializerArray<double>(UdpValueType.Double, 8));
        Register(new ItemSerializerArrayMap<decimal>(UdpValueType.Decimal, GuidSize, WriteDecimal, ReadDecimal));
        Register(new ItemSerializerArrayMap<DateTime>(UdpValueType.Type_DateTime, 8, WriteDateTime, ReadDateTime));
        Register(new ItemSerializerArrayMap<TimeSpan>(UdpValueType.Type_TimeSpan, 8, WriteTimeSpan, ReadTimeSpan));
        // Layout is a 4-byte count, then for each element a 4-byte byte length (-1 for null)
        // followed by its UTF-8 bytes; e.g. ["ab", null] gives 4 + (4 + 2) + 4 = 14 bytes after
        // the tag.
        Register(new ItemSerializer<string[]>(UdpValueType.StringArray,
            (value, buf, off) => {
                var encoded = value.Select(s => s == null ? null : Encoding.UTF8.GetBytes(s)).ToArray();
                // Sizes are totalled before anything is written so that an oversize array can be
                // replaced by its negated element count alone.
                var totalSize = encoded.Sum(bytes => bytes == null ? 4 : 4 + bytes.Length);
                if (totalSize > ItemMaxSizeBytes) {
                    WriteInt(-value.Length, buf, ref off);
                    return 4;
                }
                WriteInt(value.Length, buf, ref off);
                foreach (var bytes in encoded) {
                    if (bytes == null) {
                        WriteInt(-1, buf, ref off);
                        continue;
                    }
                    WriteInt(bytes.Length, buf, ref off);
                    if (bytes.Length > 0) {
                        Buffer.BlockCopy(bytes, 0, buf, off, bytes.Length);
                        off += bytes.Length;
                    }
                }
                // totalSize already includes every per-element header, so adding the 4-byte count
                // gives the total bytes written.
                return totalSize + 4;
            },
            (buf, off) => {
                var start = off;
                var count = ReadInt(buf, ref off);
                // A negative count means no elements follow; only the 4 header bytes are consumed.
                if (count < 0)
                    return (dataTooBig, off - start);
                // An in-limit array has at most 2048 / 4 = 512 elements, since each element takes
                // at least a 4-byte header, so a larger count is rejected before allocating.
                if (count > ItemMaxSizeBytes / 4)
                    throw new InvalidDataException("Invalid item length");
                var result = new string?[count];
                for (var i = 0; i < count; ++i) {
                    var len = ReadInt(buf, ref off);
                    // Negative lengths restore nulls and a zero length restores an empty string,
                    // so the two round-trip as distinct values.
                    if (len < 0) {
                        result[i] = null;
                    }
                    else if (len == 0) {
                        result[i] = string.Empty;
                    }
                    else {
                        result[i] = Encoding.UTF8.GetString(buf, off, len);
                        off += len;
                    }
                }
                return (result, off - start);
            }));
    }

    private static void WriteGuid(Span<byte> span, Guid value) => value.TryWriteBytes(span);

    private static Guid ReadGuid(ReadOnlySpan<byte> span) => new Guid(span);

    /// <summary>
    /// MemoryMarshal.Cast views the 16 bytes as four ints, so GetBits writes and the decimal
    /// constructor reads them in place, in host byte order.
    /// </summary>
    private static void WriteDecimal(Span<byte> span, decimal value) => decimal.GetBits(value, MemoryMarshal.Cast<byte, int>(span));

    private static decimal ReadDecimal(ReadOnlySpan<byte> span) => new decimal(MemoryMarshal.Cast<byte, int>(span));

    /// <summary>
    /// ToBinary keeps the DateTimeKind together with the ticks, so FromBinary restores both.
    /// </summary>
    private static void WriteDateTime(Span<byte> span, DateTime value) => BinaryPrimitives.WriteInt64LittleEndian(span, value.ToBinary());

    private static DateTime ReadDateTime(ReadOnlySpan<byte> span) => DateTime.FromBinary(BinaryPrimitives.ReadInt64LittleEndian(span));

    /// <summary>
    /// A TimeSpan is stored as its signed tick count.
    /// </summary>
    private static void WriteTimeSpan(Span<byte> span, TimeSpan value) => BinaryPrimitives.WriteInt64LittleEndian(span, value.Ticks);

    private static TimeSpan ReadTimeSpan(ReadOnlySpan<byte> span) => TimeSpan.FromTicks(BinaryPrimitives.ReadInt64LittleEndian(span));

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so every registered CLR type and every tag must be
    /// distinct, or the static constructor fails and the class becomes unusable.
    /// </summary>
    private static void Register(ItemSerializerBase serializer)
    {
        SerializerBySystemType.Add(serializer.SystemType, serializer);
        SerializerByType.Add(serializer.Type, serializer);
    }

    /// <summary>
    /// Writes a 4-byte length followed by the UTF-8 bytes; above 2048 bytes only the negated length
    /// is written, e.g. a 3000-byte string becomes -3000 and advances offset by 4.
    /// </summary>
    private static void SerializeString(string value, byte[] buffer, ref int offset)
    {
        var valueBytes = Encoding.UTF8.GetBytes(value);
        if (valueBytes.Length > ItemMaxSizeBytes) {
            WriteInt(-valueBytes.Length, buffer, ref offset);
            return;
        }
        WriteInt(valueBytes.Length, buffer, ref offset);
        if (valueBytes.Length > 0) {
            Buffer.BlockCopy(valueBytes, 0, buffer, offset, valueBytes.Length);
        }
        offset += valueBytes.Length;
    }

    /// <summary>
    /// Mirrors SerializeString but returns the dataTooBig object for a negative length, so callers
    /// must check the result's type rather than assume a string.
    /// </summary>
    private static object DeserializeString(byte[] buffer, ref int offset)
    {
        var len = ReadInt(buffer, ref offset);
        if (len < 0)
            return dataTooBig;
        if (len == 0)
            return string.Empty;
        string s = Encoding.UTF8.GetString(buffer, offset, len);
        offset += len;
        return s;
    }

    /// <summary>
    /// Writes little-endian on every platform; ReadInt is its mirror, and both advance offset by
    /// exactly 4.
    /// </summary>
    private static void WriteInt(int value, byte[] buffer, ref int offset)
    {
        BinaryPrimitives.WriteInt32LittleEndian(buffer.AsSpan(offset, 4), value);
        offset += 4;
    }

    private static int ReadInt(byte[] buffer, ref int offset)
    {
        var value = BinaryPrimitives.ReadInt32LittleEndian(buffer.AsSpan(offset, 4));
        offset += 4;
        return value;
    }

    public static void Serialize(object? value, byte[] buffer, ref int offset)
    {
        // A null value is written as the None tag with no payload.
        if (value is null) {
            buffer[offset++] = (byte) UdpValueType.None;
            return;
        }
        // Checked before the table lookup so that every exception subtype is sent as the TypeMask
        // tag plus its full type name and message; stack trace and inner exceptions are not
        // written.
        if (value is Exception e) {
            buffer[offset++] = (byte)UdpValueType.TypeMask;
            SerializeString(e.GetType().FullName, buffer, ref offset);
            SerializeString(e.Message, buffer, ref offset);
            return;
        }
        // The lookup uses the exact runtime type, so a subclass or a collection type that isn't
        // registered misses and falls through.
        if (SerializerBySystemType.TryGetValue(value.GetType(), out var serializer)) {
            serializer.Serialize(value, buffer, ref offset);
            return;
        }
        // Unregistered values are sent as their ToString() text, so they read back as strings, not
        // as the original type.
        SerializerByType[UdpValueType.Type_String].Serialize(value.ToString(), buffer, ref offset);
    }
    /// <summary>
    /// Reads the tag byte and then only what that tag's serializer consumes, leaving offset at the
    /// next value; an unknown tag throws NotSupportedException with offset just past the tag.
    /// </summary>
    public static object? Deserialize(byte[] buffer, ref int offset)
    {
        var type = (UdpValueType)buffer[offset++];
        if (type == UdpValueType.None)
            return null;
        // The exception comes back as a plain Exception whose message is "TypeName: message"; the
        // original exception type isn't recreated.
        if (type == UdpValueType.TypeMask) {
            // Typed exception
            var typeName = DeserializeString(buffer, ref offset);
            var message = DeserializeString(buffer, ref offset);
            // if either is dataTooBig preserve that object to log or handle upstream
            if (typeName is not string tname)
                return typeName;
            if (message is string msg)
                return new Exception($"{tname}: {msg}");
            return message;
        }
        // Serializers receive the offset already past the tag.
        if (SerializerByType.TryGetValue(type, out var serializer))
            return serializer.Deserialize(buffer, ref offset);
        throw new NotSupportedException($"Unsupported UDP value type: {type}");
    }
    /// <summary>
    /// A matching value is returned, an exception result (including the shared too-big marker) is
    /// thrown, and anything else, null included, raises InvalidCastException; when T is object or
    /// Exception, an exception result is returned instead of thrown because the type test comes
    /// first.
    /// </summary>
    public static T? Deserialize<T>(byte[] buffer, ref int offset)
    {
        var obj = Deserialize(buffer, ref offset);
        if (obj is T t) return t;
        if (obj is Exception e) throw e;
        throw new InvalidCastException($"Cannot cast deserialized object of type {obj?.GetType().FullName ?? "null"} to {typeof(T).FullName}");
    }

    #region Serializer classes

    /// <summary>
    /// Contract for each entry: Serialize writes the tag byte plus the payload, Deserialize reads
    /// only the payload, and both move offset past what they handled.
    /// </summary>
    private abstract class ItemSerializerBase
    {
        public UdpValueType Type {get;}
        public Type SystemType {get;}
        public abstract void Serialize(object value, byte[] buffer, ref int offset);
        public abstract object Deserialize(byte[] buffer, ref int offset);

        public ItemSerializerBase(UdpValueType type, Type systemType)
        {
            Type = type;
            SystemType = systemType;
        }
    }
    
    /// <summary>
    /// Wraps delegates that write or read at a given index and report byte counts; used for
    /// variable-length payloads such as strings.
    /// </summary>
    private class ItemSerializer<T>: ItemSerializerBase
    {
        private readonly Func<T, byte[], int, int> SerializeMethod;
        private readonly Func<byte[], int, (object, int)> DeserializeMethod;

        public override void Serialize(object value, byte[] buffer, ref int offset)
        {
            buffer[offset] = (byte) Type;
            offset++;
            // Writing the tag has already advanced offset, so the delegate writes at the new
            // position and its returned count moves offset past the payload.
            offset += SerializeMethod.Invoke((T)value, buffer, offset);
        }

        public override object Deserialize(byte[] buffer, ref int offset)
        {
            // Item1 is the value or a marker object, and Item2 is the number of bytes consumed.
            var x = DeserializeMethod.Invoke(buffer, offset);
            offset += x.Item2;
            return x.Item1;
        }

        public ItemSerializer(UdpValueType type, Func<T, byte[], int, int> serialize, Func<byte[], int, (object, int)> deserialize)
            :base(type, typeof(T))
        {
            SerializeMethod = serialize;
            DeserializeMethod = deserialize;
        }
    }

    private delegate T SpanReader<T>(ReadOnlySpan<byte> span);

    private delegate void SpanWriter<T>(Span<byte> span, T value);

    /// <summary>
    /// Fixed-size scalar serializer: each value occupies exactly itemSize bytes after the tag,
    /// written and read through a span of that length.
    /// </summary>
    private class ItemSerializerBinary<T>: ItemSerializerBase
    {
        private readonly int itemSize;
        private readonly SpanWriter<T> serializeMethod;
        private SpanReader<T> deserializeMethod;
        
        public override void Serialize(object value, byte[] buffer, ref int offset)
        {
            buffer[offset] = (byte) Type;
            offset++;
            // The span constructor throws if fewer than itemSize bytes remain in the buffer, so a
            // short buffer fails before any value bytes are written.
            var v = new Span<byte>(buffer, offset, itemSize);
            serializeMethod.Invoke(v, (T)value);
            offset += itemSize;
        }

        public override object Deserialize(byte[] buffer, ref int offset)
        {
            var v = new Span<byte>(buffer, offset, itemSize);
            var x = deserializeMethod.Invoke(v);
            offset += itemSize;
            return x!;
        }

        public ItemSerializerBinary(UdpValueType type, int itemSize, SpanWriter<T> serialize, SpanReader<T> deserialize)
            :base(type, typeof(T))
        {
            this.itemSize = itemSize;
            serializeMethod = serialize;
            deserializeMethod = deserialize;
        }
    }

    /// <summary>
    /// For primitive element types: Buffer.BlockCopy copies the array's in-memory bytes directly,
    /// so the elements are in host byte order rather than the explicit little-endian order used for
    /// scalars.
    /// </summary>
    private class ItemSerializerArray<T>: ItemSerializerBase
    {
        private readonly int itemSize;
        public override void Serialize(object value, byte[] buffer, ref int offset)
        {
            buffer[offset] = (byte) Type;
            offset++;
            var arr = (T[])value;
            // e.g. 600 ints make 2400 bytes, above the 2048 cap, so only -600 is written after the
            // tag.
            var len = arr.Length * itemSize;
            if (len > ItemMaxSizeBytes) {
                WriteInt(-arr.Length, buffer, ref offset);
                return;
            }
            WriteInt(arr.Length, buffer, ref offset);
            if (len > 0) {
                Buffer.BlockCopy(arr, 0, buffer, offset, len);
                offset += len;
            }
        }

        public override object Deserialize(byte[] buffer, ref int offset)
        {
            var size = ReadInt(buffer, ref offset);
            if (size < 0)
                return dataTooBig;
            // Bounds the count by the cap divided by element size, e.g. 256 for 8-byte elements,
            // so a corrupt header can't force a large allocation.
            if (size > ItemMaxSizeBytes / itemSize)
                throw new InvalidDataException("Invalid item length");
            var arr = new T[size];
            var len = size * itemSize;
            if (len > 0) {
                Buffer.BlockCopy(buffer, offset, arr, 0, len);
            }
            offset += len;
            return arr;
        }
        
        /// <summary>
        /// Adding Array_Flag gives the array its own tag, distinct from the element type's scalar
        /// tag.
        /// </summary>
        public ItemSerializerArray(UdpValueType type, int itemSize)
            :base(type | UdpValueType.Array_Flag, typeof(T[]))
        {
            this.itemSize = itemSize;
        }
    }

    /// <summary>
    /// For element types that are converted one by one rather than copied as raw memory (registered
    /// here for Guid, decimal, DateTime and TimeSpan), each element goes through the span delegates
    /// in consecutive fixed-size slots.
    /// </summary>
    private class ItemSerializerArrayMap<T>: ItemSerializerBase
    {
        private readonly int itemSize;
        private readonly SpanWriter<T> serializeMethod;
        private SpanReader<T> deserializeMethod;

        public override void Serialize(object value, byte[] buffer, ref int offset)
        {
            buffer[offset] = (byte) Type;
            offset++;
            var arr = (T[])value;
            var len = arr.Length * itemSize;
            if (len > ItemMaxSizeBytes) {
                WriteInt(-arr.Length, buffer, ref offset);
                return;
            }
            WriteInt(arr.Length, buffer, ref offset);
            for (var i = 0; i < arr.Length; ++i) {
                // Element i occupies itemSize bytes starting at offset + i * itemSize; offset
                // itself is advanced only once, after the loop.
                serializeMethod.Invoke(new Span<byte>(buffer, offset + i * itemSize, itemSize), arr[i]);
            }
            offset += len;
        }

        public override object Deserialize(byte[] buffer, ref int offset)
        {
            var size = ReadInt(buffer, ref offset);
            if (size < 0)
                return dataTooBig;
            if (size > ItemMaxSizeBytes / itemSize)
                throw new InvalidDataException("Invalid item length");
            var arr = new T[size];
            for (var i = 0; i < arr.Length; ++i) {
                // Each slot is read at the same position the writer used, so the element order is
                // preserved.
                arr[i] = deserializeMethod.Invoke(new Span<byte>(buffer, offset + i * itemSize, itemSize));
            }
            offset += size * itemSize;
            return arr;
        }

        public ItemSerializerArrayMap(UdpValueType type, int itemSize, SpanWriter<T> serialize, SpanReader<T> deserialize)
            :base(type | UdpValueType.Array_Flag, typeof(T[]))
        {
            this.itemSize = itemSize;
            this.serializeMethod = serialize;
            this.deserializeMethod = deserialize;
        }
    }
    #endregion
}
