using DORSANEX.Kpi.Contracts;
using NLog;
using NLog.Targets;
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

    public static int MaxLogMessages { get; private set; } = 1000;
    private static readonly Queue<LogMessage> Log = new();
    private static LogLevel LogLevel = LogLevel.Warn;
    private static long id;

    public static IQueryable<LogMessage> GetLog()
    {
        lock(Log)
        {
            return Log.ToArray().AsQueryable();
        }
    }

    public static void SetLogLevel(string logLevel)
    {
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

        AddMessage(message);
    }

    private static void AddMessage(LogMessage message)
    {
        lock (Log)
        {
            Log.Enqueue(message);
            while (Log.Count > MaxLogMessages)
            {
                Log.Dequeue();
            }
        }
    }
}
