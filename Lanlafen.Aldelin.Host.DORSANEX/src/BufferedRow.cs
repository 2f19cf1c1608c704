namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// One indicator value waiting in TimescaleDbIndicatorStore's buffer to be written: the data is
/// the value as Utility.ConvertToBytes lays it out (type byte first).
/// </summary>
public readonly record struct BufferedRow(DateTimeOffset Timestamp, long IndicatorId, byte[] Data);
