/*
 * Times each ASP.NET Core request and writes Serilog entries summarising the request and the ORM
 * database activity recorded during it. It logs only requests routed to MVC controller actions
 * that run at least the configured threshold. The tracer is initialized from the request's service
 * scope before the rest of the pipeline runs, so commands issued downstream land on it. Options
 * are reread from the monitor at every check, so configuration changes take effect without a
 * restart. With LogDbCommands on, one entry is written per slow command; otherwise one summary
 * entry is written per request.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Metadata;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

using Serilog;

namespace DORSANEX.Core.Tracing;

public class RequestDurationLoggingMiddleware(ILogger traceWriter, IOptionsMonitor<TracingOptions> optionsMonitor) : IMiddleware
{
    public async Task InvokeAsync(HttpContext context, RequestDelegate next)
    {
        // When tracing is off, the request passes straight through with no timing and no tracer
        // setup.
        if (!optionsMonitor.CurrentValue.EnableRequestTracing)
        {
            await next(context);
            return;
        }

        // A raw timestamp is used instead of a Stopwatch instance; GetElapsedTime turns it into a
        // TimeSpan in the finally block.
        var timestamp = Stopwatch.GetTimestamp();

        var ormCommandTracerProvider = context.RequestServices.GetRequiredService<IOrmCommandTracerProvider>();
        // Initialize must run before next so that database commands made by the controller are
        // recorded on this tracer.
        var tracer = ormCommandTracerProvider.Initialize();

        try
        {
            await next(context);
        }
        finally
        {
            // Timing runs in finally, so requests that throw are still measured and can be logged,
            // while the exception itself still propagates.
            var duration = Stopwatch.GetElapsedTime(timestamp);

            // Only controller actions pass this check, because requests without a
            // ControllerActionDescriptor in their endpoint metadata are never logged. For example,
            // with the default threshold of 100, a 99.5 ms request is skipped and a 100 ms request
            // is logged.
            if (duration.TotalMilliseconds >= optionsMonitor.CurrentValue.MinimumApiRequestDuration &&
                context.GetEndpoint() is {} endpoint &&
                endpoint.Metadata.GetMetadata<ControllerActionDescriptor>() is {} action)
            {
                // The total and the count cover every traced command, including those later
                // dropped by the per-command threshold.
                var dbCommandsTotalDuration = tracer.Commands.Sum(x => x.Duration.TotalMilliseconds);
                var dbCommandsCount = tracer.Commands.Count;
                // Keyed by TransactionGuid so each command can look up its transaction's duration;
                // ToDictionary throws if two transactions share a key.
                var transactionsDictionary = tracer.Transactions.ToDictionary(x => x.TransactionGuid, x => x);
                var transactionsTotalDuration = tracer.Transactions
                    .Sum(x => x.Duration.TotalMilliseconds);

                var minimumDuration = TimeSpan.FromMilliseconds(optionsMonitor.CurrentValue.MinimumDbCommandDuration);
                var dbCommands = tracer.Commands
                    .Where(x => x.Duration >= minimumDuration)
                    .Select(x =>
                    {
                        var transactionDuration = 0d;
                        // Commands outside a transaction, or whose transaction id has no entry in
                        // the dictionary, get a transaction duration of 0.
                        if (x.Transaction != null && transactionsDictionary.TryGetValue(x.Transaction, out var tx))
                        {
                            transactionDuration = tx.Duration.TotalMilliseconds;
                        }

                        return new DbCommandTrace
                        {
                            Session = x.Session,
                            Transaction = x.Transaction,
                            TransactionDuration = transactionDuration,
                            Duration = x.Duration.TotalMilliseconds,
                            Text = x.Text,
                            Exception = x.Exception?.ToString(),
                            Parameters = x.Parameters
                                .Select(p => new DbCommandParameter { Name = p.Key, Value = p.Value })
                                .ToList()
                        };
                    })
                    .ToList();

                // Gathers the values used by the log calls below, with every duration stored as
                // milliseconds in a double.
                var traceLogEntry = new TraceLogEntry
                {
                    UserSid = context.User.Identity?.Name,
                    Request = new RequestTrace
                    {
                        Method = context.Request.Method,
                        Url = context.Request.Path,
                        Controller = action.ControllerName,
                        Action = action.ActionName,
                        Duration = duration.TotalMilliseconds,
                        StatusCode = context.Response.StatusCode
                    },
                    DbCommandsTotalDuration = dbCommandsTotalDuration,
                    DbCommands = dbCommands
                };

                // In per-command mode each command that passed the threshold gets its own entry,
                // so a slow request whose commands were all fast writes nothing.
                if (optionsMonitor.CurrentValue.LogDbCommands)
                {
                    foreach (var dbCommand in traceLogEntry.DbCommands)
                {
                    // Parameters are flattened into comma-joined name=value pairs, for example
                    // "@id=5,@name=x".
                    var parameters = string.Join(",", dbCommand.Parameters.Select(x => $"{x.Name}={x.Value}"));
                    traceWriter
                        .ForContext("UserSid", traceLogEntry.UserSid)
                        .ForContext("Method", traceLogEntry.Request.Method)
                        .ForContext("Controller", traceLogEntry.Request.Controller)
                        .ForContext("Action", traceLogEntry.Request.Action)
                        .ForContext("Duration", traceLogEntry.Request.Duration)
                        .ForContext("StatusCode", traceLogEntry.Request.StatusCode)
                        .ForContext("DbCommandsDuration", traceLogEntry.DbCommandsTotalDuration)
                        .ForContext("DbCommandsCount", dbCommandsCount)
                        .ForContext("Session", dbCommand.Session)
                        .ForContext("Transaction", dbCommand.Transaction)
                        .ForContext("TransactionDuration", dbCommand.TransactionDuration)
                        .ForContext("TransactionsTotalDuration", transactionsTotalDuration)
                        .ForContext("CommandText", dbCommand.Text)
                        .ForContext("CommandDuration", dbCommand.Duration)
                        .ForContext("CommandException", dbCommand.Exception)
                        .ForContext("CommandParameters", parameters)
                        .Information("Request");
                }
                }
                else
                {
                    // Summary mode writes a single entry per request carrying only the aggregate
                    // database figures.
                    traceWriter
                        .ForContext("UserSid", traceLogEntry.UserSid)
                        .ForContext("Method", traceLogEntry.Request.Method)
                        .ForContext("Controller", traceLogEntry.Request.Controller)
                        .ForContext("Action", traceLogEntry.Request.Action)
                        .ForContext("Duration", traceLogEntry.Request.Duration)
                        .ForContext("StatusCode", traceLogEntry.Request.StatusCode)
                        .ForContext("DbCommandsDuration", traceLogEntry.DbCommandsTotalDuration)
                        .ForContext("DbCommandsCount", dbCommandsCount)
                        .ForContext("TransactionsTotalDuration", transactionsTotalDuration)
                        .Information("Request");
                }
            }
        }
    }

    /// <summary>
    /// Carrier for the captured request and command values before they are copied into log
    /// properties.
    /// </summary>
    internal class TraceLogEntry
    {
        public required string? UserSid { get; set;}
        public required RequestTrace Request { get; set; }
        public required double DbCommandsTotalDuration { get; set; }
        public List<DbCommandTrace> DbCommands { get; set; } = [];
    }

    internal class RequestTrace
    {
        public required string Method { get; set; }
        public required string Url { get; set; }
        public required string Controller { get; set; }
        public required string Action { get; set; }
        public required double Duration { get; set; }
        public required int StatusCode { get; set; }
    }

    /// <summary>
    /// TransactionDuration is 0 when the command had no transaction or its transaction was not
    /// found among the tracer's transactions.
    /// </summary>
    internal class DbCommandTrace
    {
        public required string Session { get; set; }
        public required string? Transaction { get; set; }
        public required double TransactionDuration { get; set; }
        public required string Text { get; set; }
        public required double Duration { get; set; }
        public List<DbCommandParameter> Parameters { get; set; } = [];
        public string? Exception { get; set; }
    }

    internal class DbCommandParameter
    {
        public required string Name { get; set; }
        public required object Value { get; set; }
    }
}
