/*
 * Says where indicator values are stored, and gives explicit byte codes for the primitive type of
 * an indicator value, with zero as Unknown.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum IndicatorStorageType
{
	None,
	Filesystem,
	TimescaleDb,
}

/// <summary>
/// Тип значения параметра.
/// </summary>
public enum IndicatorValueType : byte
{
	Unknown = 0,
	Int = 1,
	Long = 2,
	Float = 3,
	Double = 4,
	Char = 5,
	String = 6,
	Bool = 7,
	Short = 8,
	Byte = 9,
	Decimal = 10,
	UShort = 11,
	UInt = 12,
	ULong = 13
}
