/*
 * Times ORM commands and transactions for a session. AttachToSession subscribes handlers to the
 * session's events. Starting events store a Stopwatch timestamp keyed by command instance or
 * transaction Guid. Finishing events remove that timestamp and append a record with the elapsed
 * time to Commands or Transactions. A disposing handler removes the subscriptions.
 */
using System.Collections.Concurrent;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using static System.StringComparer; 

namespace DORSANEX.Core.Tracing;

public class OrmCommandTracer
{
    private readonly ILogger<OrmCommandTracer> logger;

    /// <summary>
    /// Pending start timestamps keyed by DbCommand instance; each entry lives from executing to
    /// executed.
    /// </summary>
    private readonly ConcurrentDictionary<DbCommand, long> executionStart = new ();

    /// <summary>
    /// A transaction that never commits stays here and is never recorded.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, long> transactionStart = new ();

    public Lanlafen.Orm.Session? Session { get; private set; }

    /// <summary>
    /// Appended in completion order; unlike the start maps, this is a plain List.
    /// </summary>
    public List<CommandExecution> Commands { get; private set; } = new ();

    public List<TransactionExecution> Transactions { get; private set; } = new ();

    private void CommandExecuting(object? sender, DbCommandEventArgs arg)
    {
        var timestamp = Stopwatch.GetTimestamp();
        // A second start for a command already pending keeps the first timestamp and only logs a
        // warning.
        if (!executionStart.TryAdd(arg.Command, timestamp))
        {
            logger.LogWarning("Same command starting again. Session: {Session} Text: {CommandText}", (sender as SessionEventAccessor)?.Session, arg.Command.CommandText);
            return;
        }
    }

    private void CommandExecuted(object? sender, DbCommandEventArgs arg)
    {
        // A completion with no matching start is logged and dropped, so Commands holds only
        // commands whose start was seen.
        if (!executionStart.TryRemove(arg.Command, out var timestamp))
        {
            logger.LogWarning("Command did not start executing. Text: {CommandText}", arg.Command.CommandText);
            return;
        }

        var parameters = new Dictionary<string, object?>();
        // Values are read after execution; a repeated parameter name keeps the last value.
        for (var i = 0; i < arg.Command.Parameters.Count; i++)
        {
            var p = arg.Command.Parameters[i];
            parameters[p.ParameterName] = p.Value;
        }
        var elapsedTime = Stopwatch.GetElapsedTime(timestamp);
        // Session and transaction come from the sender; if the sender is not a
        // SessionEventAccessor, both are null.
        Commands.Add(new CommandExecution
        {
            Session = (sender as SessionEventAccessor)?.Session.ToString(),
            Transaction = (sender as SessionEventAccessor)?.Session.Transaction?.Guid.ToString(),
            Text = arg.Command.CommandText,
            Duration = elapsedTime,
            Exception = arg.Exception,
            Parameters = parameters,
        });
    }

    private void TransactionOpening(object? sender, TransactionEventArgs e)
    {
        var timestamp = Stopwatch.GetTimestamp();
        if (!transactionStart.TryAdd(e.Transaction.Guid, timestamp))
        {
            logger.LogWarning("Same transaction starting again. Session: {Session} Transaction Guid: {TransactionGuid}",  (sender as SessionEventAccessor)?.Session, e.Transaction.Guid);
            return;
        }
    }

    private void TransactionCommitted(object? sender, TransactionEventArgs e)
    {
        if (!transactionStart.TryRemove(e.Transaction.Guid, out var timestamp))
        {
            logger.LogWarning("Transaction did not start executing. Guid: {TransactionGuid}", e.Transaction.Guid);
            return;
        }

        var elapsedTime = Stopwatch.GetElapsedTime(timestamp);
        Transactions.Add(new TransactionExecution() 
        {
            Duration = elapsedTime,
            Session = e.Transaction.Session.ToString(),
            TransactionGuid = e.Transaction.Guid.ToString()
        });
    }

    /// <summary>
    /// Also sets Session, which DebugTraceLogger reads to choose the SQL dialect; attaching another
    /// session replaces it.
    /// </summary>
    public void AttachToSession(Session session)
    {
        Session = session;
        session.Events.DbCommandExecuting += CommandExecuting;
        session.Events.DbCommandExecuted += CommandExecuted;
        session.Events.TransactionOpening += TransactionOpening;
        session.Events.TransactionCommitted += TransactionCommitted;
        session.Events.Disposing += OnDisposing;

        void OnDisposing(object? sender, EventArgs _)
        {
            // Handlers are removed only when the sender is a SessionEventAccessor.
            if (sender is not Lanlafen.Orm.SessionEventAccessor sea) 
                return;

            sea.DbCommandExecuting -= CommandExecuting;
            sea.DbCommandExecuted -= CommandExecuted;
            session.Events.TransactionOpening -= TransactionOpening;
            session.Events.TransactionCommitted -= TransactionCommitted;
            sea.Disposing -= OnDisposing;
        }
    }

    public OrmCommandTracer(ILogger<OrmCommandTracer> logger)
    {
        this.logger = logger;
    }

    public class CommandExecution
    {
        public required string? Session { get; set; }
        public required string? Transaction { get; set; }
        public required string Text { get; set; }
        public required TimeSpan Duration { get; set; }
        public Exception? Exception { get; set; }
        public Dictionary<string, object?> Parameters { get; set; } = new Dictionary<string, object?>();
    }

    public class TransactionExecution
    {
        public required string TransactionGuid { get; set; }
        public required string Session { get; set; }
        public required TimeSpan Duration { get; set; }
    }

}
