/*
 * Table and column names plus tuning numbers for raw values: chunks of 24 hours, compression
 * delayed by 30 minutes, and a compression schedule of 10 minutes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class RawValuesSchema
{
	public const int ChunkSizeHours = 24;

	public const int CompressionDelayMinutes = 30;

	public const int CompressionScheduleMinutes = 10;

	public const string Table = "RawValues";

	public const string Timestamp = "Timestamp";

	public const string IndicatorId = "IndicatorId";

	public const string Value = "Value";
}
