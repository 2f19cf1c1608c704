/*
 * Measures one HTTP request and reports on it. Attach stores a start snapshot in HttpContext.Items
 * and registers CompleteAsync to run when the response starts. CompleteAsync reads that snapshot
 * and the ORM command tracer for the current async flow. It writes timing, allocation and
 * database-command headers. When Debug logging is on and the request was slow enough, it also logs
 * a text report that can list the slower SQL commands with their parameters written inline as
 * literals.
 */
using System.Diagnostics;
using System.Globalization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Runtime.CompilerServices;
using System.Text;

namespace DORSANEX.Core.Tracing;

public class DebugTraceLogger
{
    /// <summary>
    /// Key for the per-request State in HttpContext.Items; Attach writes it and CompleteAsync reads
    /// it back.
    /// </summary>
    private const string StateKey = "__RequestDiagnosticsActionFilter.State";
    private readonly IOrmCommandTracerProvider ormCommandTracerProvider;
    private readonly IOptionsMonitor<TracingOptions> optionsMonitor;
    private readonly ILogger<DebugTraceLogger> logger;

    public DebugTraceLogger(IOrmCommandTracerProvider ormCommandTracerProvider, IOptionsMonitor<TracingOptions> optionsMonitor, ILogger<DebugTraceLogger> logger)
    {
        this.ormCommandTracerProvider = ormCommandTracerProvider;
        this.optionsMonitor = optionsMonitor;
        this.logger = logger;
    }

    /// <summary>
    /// Must run before the response starts so the OnStarting callback can still be registered. The
    /// allocation counter and thread id taken here are the baseline that CompleteAsync compares
    /// against.
    /// </summary>
    public void Attach(HttpContext httpContext)
    {
        var state = new State(GC.GetAllocatedBytesForCurrentThread(), Environment.CurrentManagedThreadId, Stopwatch.StartNew());
        httpContext.Items[StateKey] = state;
        httpContext.Response.OnStarting(() => CompleteAsync(httpContext));
    }

    public Task CompleteAsync(HttpContext httpContext)
    {
        // Without the snapshot from Attach, or without a tracer for this async flow, nothing is
        // reported.
        if (!httpContext.Items.TryGetValue(StateKey, out var sObj) || sObj is not State state)
            return Task.CompletedTask;

        var ormCommandTracer = ormCommandTracerProvider.Get();
        if (ormCommandTracer == null)
            return Task.CompletedTask;
        // Stopped here so the headers and the log report show the same elapsed time.
        state.Stopwatch.Stop();
        var endpoint = httpContext.GetEndpoint();
        if (endpoint == null)
            return Task.CompletedTask;
        var actionDescriptor = endpoint.Metadata.GetMetadata<ControllerActionDescriptor>();
        if (actionDescriptor == null)
            return Task.CompletedTask;
        // The allocation counter is per thread, so a difference taken across two threads means
        // nothing, and the report then says the value is unknown.
        var changedThread = state.ThreadId != Environment.CurrentManagedThreadId;
        var afterAllocatedBytes = GC.GetAllocatedBytesForCurrentThread();
        var allocatedBytes = afterAllocatedBytes - state.BeforeAllocatedBytes;
        var allocatedHuman = changedThread ? "Unknown, thread changed." : FormatBytes(allocatedBytes);
        if (!httpContext.Response.HasStarted)
        {
            httpContext.Response.Headers["X-Allocation"] = allocatedHuman;
            httpContext.Response.Headers["X-Duration"] = $"{state.Stopwatch.ElapsedMilliseconds:0} ms";
            httpContext.Response.Headers["X-DbCommands-Count"] =  ormCommandTracer.Commands.Count.ToString(CultureInfo.InvariantCulture);
            // The header sums command durations in milliseconds, while the log line below shows
            // the same sum in seconds.
            httpContext.Response.Headers["X-DbCommands-Duration"] = ormCommandTracer.Commands.Sum(x => x.Duration.TotalMilliseconds).ToString("0 ms", CultureInfo.InvariantCulture);
        }

        if (!logger.IsEnabled(LogLevel.Debug))
            return Task.CompletedTask;
        // Compared in whole milliseconds; e.g. with a threshold of 500, a 499 ms request is not
        // logged.
        if (state.Stopwatch.ElapsedMilliseconds < optionsMonitor.CurrentValue.MinimumApiRequestDuration)
            return Task.CompletedTask;

        var ormCommandsDuration = ormCommandTracer.Commands.Sum(x => x.Duration.TotalSeconds);
        var sb = new StringBuilder(1024);
        sb.AppendLine("Request diagnostics");
        sb.AppendLine($"TraceId     : {Activity.Current?.TraceId}");
        sb.AppendLine($"Path        : {httpContext.Request.Path}");
        sb.AppendLine($"Duration    : {state.Stopwatch.ElapsedMilliseconds} ms");
        sb.AppendLine($"Allocation  : {allocatedHuman}");
        sb.AppendLine($"DB commands : {ormCommandTracer.Commands.Count} ({ormCommandsDuration:0.###} s)");

        if (optionsMonitor.CurrentValue.LogDbCommands)
        {
            var minimumDbCommandDuration = optionsMonitor.CurrentValue.MinimumDbCommandDuration;
            // The "SQL:" heading appears only when at least one command reaches the threshold.
            if (ormCommandTracer.Commands.Any(c => c.Duration.TotalMilliseconds >= minimumDbCommandDuration))
            {
                sb.AppendLine();
                sb.AppendLine("SQL:");
            }

            // Provider names match case-sensitively; a null session or any other provider gives
            // Generic, which changes how booleans and timestamps are written.
            var dialect = ormCommandTracer.Session?.ConnectionInfo.Provider switch
            {
                "postgresql" => SqlDialect.PostgreSql,
                "sqlserver" => SqlDialect.SqlServer,
                _ => SqlDialect.Generic
            };

            // Numbering counts only the listed commands, so skipped fast commands leave no gaps.
            var i = 1;
            foreach (var c in ormCommandTracer.Commands)
            {
                var ms = c.Duration.TotalMilliseconds;
                if (ms < minimumDbCommandDuration)
                    continue;
                sb.AppendLine($" {i++,2}. {ms,4:0} ms  {IndentSql(FormatCommandWithParameters(c, dialect))}");
            }
        }

        logger.LogDebug("{RequestDiagnostics}", sb.ToString());
        return Task.CompletedTask;
    }

    /// <summary>
    /// Divides by 1024 until the value is under 1024 or the unit reaches TB; e.g. 1536 gives "1.5
    /// KB". Negative values stay in B.
    /// </summary>
    private static string FormatBytes(long bytes)
    {
        string[] suffix = ["B", "KB", "MB", "GB", "TB"];
        var order = 0;
        double value = bytes;

        while (value >= 1024 && order < suffix.Length - 1)
        {
            order++;
            value /= 1024;
        }

        return $"{value:0.##} {suffix[order]}";
    }

    /// <summary>
    /// Keeps the first line as is and starts each later line on a new line after 11 spaces, so
    /// multi-line SQL stays under its list entry; CRLF is normalised first.
    /// </summary>
    static string IndentSql(string sql)
    {
        if (string.IsNullOrWhiteSpace(sql)) return sql;
        var lines = sql.Replace("\r\n", "\n").Split('\n');
        if (lines.Length == 1) return lines[0];
        var sb = new StringBuilder(lines[0]);
        for (var i = 1; i < lines.Length; i++)
        {
            sb.AppendLine();
            sb.Append("           ");
            sb.Append(lines[i]);
        }
        return sb.ToString();
    }

    static string FormatCommandWithParameters(OrmCommandTracer.CommandExecution command, SqlDialect dialect)
    {
        var parameters = command.Parameters.ToDictionary(k => k.Key, v => v.Value, StringComparer.Ordinal);
        var sql = command.Text ?? string.Empty;
        var sb = new StringBuilder(sql.Length + 128);

        var inSingle = false;
        var inLineComment = false;
        var inBlockComment = false;

        for (int i = 0; i < sql.Length; i++)
        {
            var ch = sql[i];
            var next = i + 1 < sql.Length ? sql[i + 1] : '\0';

            // Comment openers count only outside strings and comments; the opener's first
            // character is copied here and the next pass handles the second while already in
            // comment state.
            if (!inSingle && !inBlockComment && !inLineComment)
            {
                if (ch == '-' && next == '-') { inLineComment = true; sb.Append(ch); continue; }
                if (ch == '/' && next == '*') { inBlockComment = true; sb.Append(ch); continue; }
            }
            // A line comment ends after its newline has been copied.
            if (inLineComment) { sb.Append(ch); if (ch == '\n') inLineComment = false; continue; }
            if (inBlockComment)
            {
                sb.Append(ch);
                // The state clears after the '*' is copied, so the closing '/' goes through the
                // normal path on the next pass.
                if (ch == '*' && next == '/') { inBlockComment = false; }
                continue;
            }

            if (ch == '\'')
            {
                sb.Append(ch);
                // Inside a string, a doubled quote is an escaped quote: both characters are copied
                // and the string stays open.
                if (inSingle && next == '\'') { sb.Append(next); i++; }
                else inSingle = !inSingle;
                continue;
            }

            if (!inSingle && ch == '@')
            {
                // The first '@' of a pair is copied as is, and scanning resumes at the second.
                if (next == '@') { sb.Append(ch); continue; }
                var start = i + 1;
                var end = start;
                // A name runs over letters, digits and underscores; a bare '@' is copied.
                while (end < sql.Length && (char.IsLetterOrDigit(sql[end]) || sql[end] == '_'))
                    end++;
                if (end == start) { sb.Append(ch); continue; }
                var pname = sql[start..end];
                if (parameters.TryGetValue(pname, out var pval))
                {
                    sb.Append(FormatSqlLiteral(pval, dialect));
                    // Points at the last name character, because the loop's increment then moves
                    // past it.
                    i = end - 1;
                    continue;
                }
            }
            sb.Append(ch);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Checks run in order, so a string is handled before the IEnumerable branch and never becomes
    /// a list of characters; binary values are never printed.
    /// </summary>
    static string FormatSqlLiteral(object? value, SqlDialect dialect, int maxStringLen = 200)
    {
        if (value is null or DBNull)
            return "NULL";

        if (value is byte[] || value is ReadOnlyMemory<byte> || value is Memory<byte>)
            return "NULL /*<binary omitted>*/";

        if (value is string sstr)
            return QuoteString(sstr, maxStringLen);

        if (value is char ch)
            return QuoteString(ch.ToString(), maxStringLen);

        if (value is bool b)
            return dialect == SqlDialect.SqlServer ? (b ? "1" : "0") : (b ? "TRUE" : "FALSE");

        if (value is Guid g)
            return QuoteString(g.ToString(), maxStringLen);

        if (value is DateTimeOffset dto)
        {
            var s = dto.ToString("O", CultureInfo.InvariantCulture);
            return dialect == SqlDialect.PostgreSql ? $"TIMESTAMPTZ {QuoteString(s, maxStringLen)}" : QuoteString(s, maxStringLen);
        }

        if (value is DateTime dt)
        {
            // UTC values keep the round-trip format with its Z suffix; Local and Unspecified
            // values are written without any offset.
            var s = dt.Kind == DateTimeKind.Utc ? dt.ToString("O", CultureInfo.InvariantCulture) : dt.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
            return dialect == SqlDialect.PostgreSql ? $"TIMESTAMP {QuoteString(s, maxStringLen)}" : QuoteString(s, maxStringLen);
        }

        // IN-list and other enumerable parameters → parenthesised literal
        if (value is System.Collections.IEnumerable enumerable && value is not System.Collections.IDictionary && value is not string)
        {
            // Elements are formatted recursively; after 200 of them a marker is added and the rest
            // are skipped. An empty sequence gives "(NULL)", and dictionaries fall through to the
            // later branches.
            var items = new List<string>(16);
            var count = 0;
            foreach (var item in enumerable)
            {
                items.Add(FormatSqlLiteral(item, dialect, maxStringLen));
                if (++count >= 200) { items.Add("/*…truncated…*/"); break; }
            }
            return items.Count == 0 ? "(NULL)" : $"({string.Join(", ", items)})";
        }

        // Uses invariant culture and no quotes, so 1234.5 prints as "1234.5" in any locale.
        if (value is IFormattable f)
            return f.ToString(null, CultureInfo.InvariantCulture) ?? "NULL";

        return QuoteString(value.ToString() ?? string.Empty, maxStringLen);
    }

    static string QuoteString(string s, int maxLen)
    {
        // Truncation happens before quotes are doubled, so the marker sits inside the quotes; e.g.
        // a 250-character string keeps its first 200 characters plus the marker.
        if (s.Length > maxLen) s = s[..maxLen] + "/*…truncated…*/";
        s = s.Replace("'", "''");
        return $"'{s}'";
    }

    private enum SqlDialect { Generic, PostgreSql, SqlServer }

    /// <summary>
    /// Start snapshot created by Attach and read by CompleteAsync.
    /// </summary>
    private sealed record State(long BeforeAllocatedBytes, long ThreadId, Stopwatch Stopwatch);
}
