/*
 * Defines the MediatR status messages a report run publishes: Running while it works, then one of
 * the Completed subtypes. Each Completed subtype fixes its FinalStatus by override, so consumers
 * can switch on the enum instead of the runtime type.
 */
using MediatR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Represents the base class for notifications indicating the status of a report.
/// </summary>
public abstract class ReportNotification : INotification
{
    public class Running : ReportNotification
    {
        public Guid Id { get; set; }
        public Guid BuilderId { get; set; }
        public string? Filename { get; set; }
        /// <summary>
        /// Null in the first Running message, empty in heartbeats, and one entry per log line
        /// otherwise.
        /// </summary>
        public LogMessage[]? LogMessages { get; set; }
        public bool CancellationRequested { get; set; }
    }

    public abstract class Completed : ReportNotification
    {
        public Guid Id { get; set; }
        public Guid BuilderId { get; set; }
        public abstract ReportTaskFinalStatus FinalStatus { get; }
    }

    public class CompletedSuccessfuly : Completed
    {
        public string? Filename { get; set; }
        public override ReportTaskFinalStatus FinalStatus => ReportTaskFinalStatus.Completed;
    }

    public class Failed : Completed
    {
        public Dictionary<string, string>? Errors { get; set; }
        public override ReportTaskFinalStatus FinalStatus => ReportTaskFinalStatus.Failed;
    }

    public class Cancelled : Completed
    {
        public override ReportTaskFinalStatus FinalStatus => ReportTaskFinalStatus.Cancelled;
    }

    public enum ReportTaskFinalStatus
    {
        Completed,
        Failed,
        Cancelled
    }
}

public class LogMessage
{
    public string? Message { get; set; }
    /// <summary>
    /// Zero-based position of the message in the report's log, counted separately for each report
    /// run.
    /// </summary>
    public int LineNumber { get; set; }
}
