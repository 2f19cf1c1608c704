/*
 * Keeps a bounded, in-memory, queryable record of recent log events. Serilog events reach
 * DiagnosticSink, which turns them into NLog events. NLog is set up once to send everything to
 * DiagonsticLogTarget, which drops events below the current minimum level and queues the rest.
 * GetLog returns a snapshot, and SetLogLevel changes the minimum and records that change in the
 * same queue.
 */
using DORSANEX.Kpi.Contracts;
using NLog;
using NLog.Targets;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;
using LogLevel = NLog.LogLevel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.Kpi.Services;
public class DiagnosticService
{
    public class DiagonsticLogTarget : Target
    {
        protected override void Write(LogEventInfo logEvent)
        {
            // LogLevel is the shared static minimum, which starts at Warn, so Info and Debug
            // events are dropped until SetLogLevel lowers it.
            if (logEvent.Level < LogLevel)
            {
                return;
            }

            var message = new LogMessage(logEvent.Properties)
            {
                Id = id++,
                Timestamp = logEvent.TimeStamp,
                Level = logEvent.Level.ToString(),
                Logger = logEvent.LoggerName,
                Message = logEvent.FormattedMessage
            };

            AddMessage(message);
        }
    }

    /// <summary>
    /// The service logs through Serilog (its settings name this sink): each event goes on to NLog,
    /// whose configuration writes it to <see cref="DiagonsticLogTarget"/>.
    /// </summary>
    public class DiagnosticSink : ILogEventSink
    {
        // The message as the log file writes it (strings unquoted).
        private static readonly MessageTemplateTextFormatter Formatter = new("{Message:lj}");

        /// <summary>
        /// The static constructor runs once, before the sink's first use, and routes every NLog
        /// logger to a single DiagonsticLogTarget.
        /// </summary>
        static DiagnosticSink() => LogManager.Setup().LoadConfiguration(c => c.ForLogger().WriteTo(new DiagonsticLogTarget()));

        public void Emit(LogEvent logEvent)
        {
            // The NLog logger name comes from Serilog's SourceContext property, or is empty when
            // that property is absent.
            var logger = logEvent.Properties.TryGetValue("SourceContext", out var context) ? ((ScalarValue)context).Value?.ToString() : "";
            var message = new StringWriter();
            Formatter.Format(logEvent, message);
            // Serilog and NLog level ordinals line up from 0 to 5, so Warning (3) maps to Warn (3)
            // and Fatal (5) maps to Fatal (5).
            var info = new LogEventInfo(LogLevel.FromOrdinal((int)logEvent.Level), logger, message.ToString())
            {
                TimeStamp = logEvent.Timestamp.LocalDateTime,
                Exception = logEvent.Exception
            };
            foreach (var property in logEvent.Properties)
                info.Properties[property.Key] = property.Value is ScalarValue scalar ? scalar.Value : property.Value;
            LogManager.GetLogger(logger).Log(info);
        }
    }

    public static int MaxLogMessages { get; private set; } = 1000;
    private static readonly Queue<LogMessage> Log = new();
    private static LogLevel LogLevel = LogLevel.Warn;
    private static long id;

    public static IQueryable<LogMessage> GetLog()
    {
        lock(Log)
        {
            // The queue is copied under the lock, so callers query a fixed snapshot while logging
            // continues.
            return Log.ToArray().AsQueryable();
        }
    }

    public static void SetLogLevel(string logLevel)
    {
        // "warn" or "WARN" both select Warn, because the comparison ignores case.
        LogLevel = LogLevel.AllLevels.Single(l => l.Name.Equals(logLevel, StringComparison.OrdinalIgnoreCase));

        var message = new LogMessage(new Dictionary<object, object?>()
        {
            ["logLevel"] = LogLevel
        })
        {
            Id = id++,
            Timestamp = DateTimeOffset.Now,
            Level = logLevel,
            Logger = typeof(DiagnosticService).FullName!,
            Message = "Log level changed to " + logLevel
        };

        // The change notice goes straight into the queue without the level filter, so it appears
        // even when the new level would hide Info messages.
        AddMessage(message);
    }

    private static void AddMessage(LogMessage message)
    {
        lock (Log)
        {
            Log.Enqueue(message);
            // Oldest entries are dropped first. Adding a 1001st message removes the earliest one,
            // which keeps at most MaxLogMessages.
            while (Log.Count > MaxLogMessages)
            {
                Log.Dequeue();
            }
        }
    }
}
