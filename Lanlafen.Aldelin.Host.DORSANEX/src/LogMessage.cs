/*
 * Log lines: a message with its line number, optionally with a timestamp.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LogMessage
{
    public string Message { get; set; }

    public int LineNumber { get; set; }
}

public class TimestampedLogMessage : LogMessage
{
    public DateTimeOffset Timestamp { get; set; }
}
