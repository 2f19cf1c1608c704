/*
 * Status of a requested file, created only through the factory methods because the constructor is
 * private. Ready and Pending turn a null log into an empty array; NotFound, Error and Cancel keep
 * the initializer's empty array.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PendingFileStatus
{
    [Required]
    public bool IsPending { get; set; }

    [Required]
    public bool IsNotFound { get; set; }

    public string ErrorMessage { get; set; }

    [Required]
    public TimestampedLogMessage[] LogMessages { get; set; } = Array.Empty<TimestampedLogMessage>();

    private PendingFileStatus()
    { }

    public static PendingFileStatus Ready(TimestampedLogMessage[] logMessages = null)
    {
        return new PendingFileStatus { IsPending = false, LogMessages = logMessages ?? Array.Empty<TimestampedLogMessage>() };
    }

    public static PendingFileStatus Pending(TimestampedLogMessage[] logMessages = null)
    {
        return new PendingFileStatus { IsPending = true, LogMessages = logMessages ?? Array.Empty<TimestampedLogMessage>() };
    }

    public static PendingFileStatus NotFound()
    {
        return new PendingFileStatus { IsNotFound = true, ErrorMessage = "Not found" };
    }

    /// <summary>
    /// Both flags stay false, so an error is told apart from Ready only by ErrorMessage.
    /// </summary>
    public static PendingFileStatus Error(string message)
    {
        return new PendingFileStatus { ErrorMessage = message };
    }

    /// <summary>
    /// Sets the same flag as NotFound but leaves ErrorMessage null.
    /// </summary>
    public static PendingFileStatus Cancel()
    {
        return new PendingFileStatus { IsNotFound = true };
    }
}
