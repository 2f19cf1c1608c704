/*
 * Turns indicator values into tagged byte arrays and back, so each stored value carries its own
 * type. ConvertToBytes writes the IndicatorValueType as the first byte and then the value in
 * little-endian form. BuildIndicatorValue reads that same layout back into an IndicatorValue. Both
 * methods ask GetValueSize how wide a fixed-size type is, but they handle Char and String before
 * that lookup because the table has no size for them. A one-byte array holds only the type and
 * decodes to a null value.
 */
using System.Buffers.Binary;

using Microsoft.Extensions.Logging;

using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class Utility
{
	// Byte-array layout convention for serialized indicator values:
	//   byte[0]  = IndicatorValueType enum
	//   byte[1+] = little-endian value bytes
	// A length of exactly 1 means "type known but value null",
	// which is why the fixed-size types always serialize as 1 + size_of(type) bytes.


	/// <summary> Converts the value to bytes.
	/// Stride layout convention:
	///     first byte - IndicatorValueType representing enumeration in integer
	///     next bytes - value bytes, count of bytes is defined by the type
	/// </summary>
	public static byte[] ConvertToBytes(IndicatorValueType indicatorValueType, object value)
	{
		// A null value of any type becomes just the tag byte, and BuildIndicatorValue turns it
		// back into a null value with that same type.
		if (value == null)
		{
			return [(byte)indicatorValueType];
		}

		if (indicatorValueType == IndicatorValueType.Char)
		{
			// The (char) cast unboxes, so value must be a boxed char. For example, 'A' becomes
			// [tag, 0x41, 0x00].
			var charBytes = new byte[3]; // 1 type + 2 UTF-16 code units
			charBytes[0] = (byte)indicatorValueType;
			BinaryPrimitives.WriteUInt16LittleEndian(charBytes.AsSpan(1), (char)value);
			return charBytes;
		}

		if (indicatorValueType == IndicatorValueType.String)
		{
			var stringValue = (string)value;
			// An empty string needs a second byte, because a one-byte array would decode as null.
			// BuildIndicatorValue maps a length of 2 back to string.Empty.
			if (stringValue == string.Empty)
			{
				return [(byte)indicatorValueType, 0];
			}

			// Each UTF-16 code unit takes two bytes, so "ab" gives 1 + 2*2 = 5 bytes. Surrogate
			// pairs are copied one unit at a time, with no encoding step.
			var stringBytes = new byte[1 + stringValue.Length * 2];
			stringBytes[0] = (byte)indicatorValueType;
			var writeTarget = stringBytes.AsSpan(1);
			for (var i = 0; i < stringValue.Length; i++)
			{
				BinaryPrimitives.WriteUInt16LittleEndian(writeTarget.Slice(i * 2, 2), stringValue[i]);
			}

			return stringBytes;
		}

		var size = GetValueSize(indicatorValueType);
		// Types that GetValueSize does not list, such as Unknown, keep only the tag. The value is
		// dropped and reads back as null.
		if (size == 0)
		{
			return [(byte)indicatorValueType];
		}

		// The array holds the tag plus the fixed width. For example, Int gives 1 + 4 = 5 bytes and
		// Decimal gives 1 + 16 = 17.
		var bytes = new byte[1 + size];
		bytes[0] = (byte)indicatorValueType;

		// Fixed-size types: 1 type byte + value bytes.
		if (indicatorValueType == IndicatorValueType.Bool)
		{
			bytes[1] = (bool)value ? (byte)1 : (byte)0;
		}
		else if (indicatorValueType == IndicatorValueType.Byte)
		{
			bytes[1] = (byte)value;
		}
		else if (indicatorValueType == IndicatorValueType.Short)
		{
			// Each cast here unboxes, so the boxed type must match the tag exactly. For example, a
			// boxed int passed with the Long tag throws InvalidCastException.
			BinaryPrimitives.WriteInt16LittleEndian(bytes.AsSpan(1, size), (short)value);
		}
		else if (indicatorValueType == IndicatorValueType.UShort)
		{
			BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(1, size), (ushort)value);
		}
		else if (indicatorValueType == IndicatorValueType.Int)
		{
			BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(1, size), (int)value);
		}
		else if (indicatorValueType == IndicatorValueType.UInt)
		{
			BinaryPrimitives.WriteUInt32LittleEndian(bytes.AsSpan(1, size), (uint)value);
		}
		else if (indicatorValueType == IndicatorValueType.Long)
		{
			BinaryPrimitives.WriteInt64LittleEndian(bytes.AsSpan(1, size), (long)value);
		}
		else if (indicatorValueType == IndicatorValueType.ULong)
		{
			BinaryPrimitives.WriteUInt64LittleEndian(bytes.AsSpan(1, size), (ulong)value);
		}
		else if (indicatorValueType == IndicatorValueType.Float)
		{
			BinaryPrimitives.WriteSingleLittleEndian(bytes.AsSpan(1, size), (float)value);
		}
		else if (indicatorValueType == IndicatorValueType.Double)
		{
			BinaryPrimitives.WriteDoubleLittleEndian(bytes.AsSpan(1, size), (double)value);
		}
		else if (indicatorValueType == IndicatorValueType.Decimal)
		{
			// GetBits returns four ints: the low, middle and high parts of the 96-bit integer,
			// then the flags holding scale and sign. They are written in that order into the 16
			// bytes after the tag.
			var bits = decimal.GetBits((decimal)value);
			BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(1, 4), bits[0]);
			BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(1 + 4, 4), bits[1]);
			BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(1 + 8, 4), bits[2]);
			BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(1 + 12, 4), bits[3]);
		}
		else
		{
			return [(byte)indicatorValueType];
		}

		return bytes;
	}

	/// <summary> Restores the value of an indicator from the specified byte array.
	/// Stride layout convention:
	///     first byte - IndicatorValueType representing enumeration in integer
	///     next bytes - value bytes, count of bytes is defined by the type
	/// </summary>
	public static IndicatorValue BuildIndicatorValue(DateTimeOffset timestamp, byte[] data)
	{
		// ConvertToBytes always writes at least the tag byte, so an empty array can only come from
		// elsewhere. It decodes as Unknown with a null value.
		if (data.Length == 0)
		{
			return new IndicatorValue(timestamp, null, IndicatorValueType.Unknown);
		}

		var type = (IndicatorValueType)data[0];
		if (data.Length == 1)
		{
			return new IndicatorValue(timestamp, null, type);
		}

		if (type == IndicatorValueType.Char)
		{
			// This reads the two bytes after the tag, so a Char array must be at least 3 bytes
			// long, or AsSpan throws.
			var charValue = (char)BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(1, 2));
			return new IndicatorValue(timestamp, charValue, type);
		}

		if (type == IndicatorValueType.String)
		{
			if (data.Length == 2)
			{
				return new IndicatorValue(timestamp, string.Empty, type); // Empty string is stored as [type, 0]
			}

			// The character count is (Length - 1) / 2. A 5-byte array gives 2 chars, and an odd
			// trailing byte is left unread.
			var stringValue = string.Create((data.Length - 1) / 2, data, (destination, source) =>
			{
				var chars = source.AsSpan(1);
				for (var i = 0; i < destination.Length; i++)
				{
					destination[i] = (char)BinaryPrimitives.ReadUInt16LittleEndian(chars.Slice(i * 2, 2));
				}
			});
			return new IndicatorValue(timestamp, stringValue, type);
		}

		// Decoding uses the same size table as encoding, so a tag the table does not know decodes
		// to a null value.
		var size = GetValueSize(type);
		if (size == 0)
		{
			// Unknown type
			return new IndicatorValue(timestamp, null, type);
		}

		if (type == IndicatorValueType.Bool)
		{
			// Any nonzero byte reads as true, not only the 1 that ConvertToBytes writes.
			return new IndicatorValue(timestamp, data[1] == 0 ? false : true, type);
		}

		if (type == IndicatorValueType.Byte)
		{
			return new IndicatorValue(timestamp, data[1], type);
		}

		if (type == IndicatorValueType.Short)
		{
			// Taking the span width from GetValueSize keeps it the same as the width
			// ConvertToBytes wrote for the same tag.
			return new IndicatorValue(timestamp, BinaryPrimitives.ReadInt16LittleEndian(new ReadOnlySpan<byte>(data, 1, size)), type);
		}

		if (type == IndicatorValueType.UShort)
		{
			return new IndicatorValue(timestamp, BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(data, 1, size)), type);
		}

		if (type == IndicatorValueType.Int)
		{
			return new IndicatorValue(timestamp, BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(data, 1, size)), type);
		}

		if (type == IndicatorValueType.UInt)
		{
			return new IndicatorValue(timestamp, BinaryPrimitives.ReadUInt32LittleEndian(new ReadOnlySpan<byte>(data, 1, size)), type);
		}

		if (type == IndicatorValueType.Long)
		{
			return new IndicatorValue(timestamp, BinaryPrimitives.ReadInt64LittleEndian(new ReadOnlySpan<byte>(data, 1, size)), type);
		}

		if (type == IndicatorValueType.ULong)
		{
			return new IndicatorValue(timestamp, BinaryPrimitives.ReadUInt64LittleEndian(new ReadOnlySpan<byte>(data, 1, size)), type);
		}

		if (type == IndicatorValueType.Float)
		{
			return new IndicatorValue(timestamp, BinaryPrimitives.ReadSingleLittleEndian(new ReadOnlySpan<byte>(data, 1, size)), type);
		}

		if (type == IndicatorValueType.Double)
		{
			return new IndicatorValue(timestamp, BinaryPrimitives.ReadDoubleLittleEndian(new ReadOnlySpan<byte>(data, 1, size)), type);
		}

		if (type == IndicatorValueType.Decimal)
		{
			var bits = new int[4];
			// The four ints are read back in the same low, middle, high, flags order they were
			// written, and new decimal(int[]) rebuilds the value from them.
			bits[0] = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(data, 1, 4));
			bits[1] = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(data, 1 + 4, 4));
			bits[2] = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(data, 1 + 8, 4));
			bits[3] = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(data, 1 + 12, 4));
			return new IndicatorValue(timestamp, new decimal(bits), type);
		}

		return new IndicatorValue(timestamp, null, type);
	}

	/// <summary>Returns the byte size of a value type without the type tag byte.
	/// Returns 0 for variable-size and unknown types.
	/// </summary>
	private static int GetValueSize(IndicatorValueType type) =>
		type switch
		{
			IndicatorValueType.Bool => 1,
			IndicatorValueType.Byte => 1,
			IndicatorValueType.Short => 2,
			IndicatorValueType.UShort => 2,
			IndicatorValueType.Int => 4,
			IndicatorValueType.UInt => 4,
			IndicatorValueType.Long => 8,
			IndicatorValueType.ULong => 8,
			IndicatorValueType.Float => 4,
			IndicatorValueType.Double => 8,
			IndicatorValueType.Decimal => 16,
			_ => 0
		};
}
