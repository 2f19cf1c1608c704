/*
 * Keeps per-user C# script editing sessions keyed by a random Guid, each holding a
 * CSharpScriptDocument and an optional cached completion result. Open creates a session;
 * UpdateAsync and the internal ExecuteAsync look it up by id and owner SID, count it as busy under
 * the shared lock, and run work through the private ExecuteAsync. That private ExecuteAsync runs
 * one operation per session at a time and at most four at once across all sessions. Close, the
 * idle timer and Dispose remove sessions, but disposal of a busy session waits until its last
 * running operation finishes.
 */
using Microsoft.CodeAnalysis.Completion;

namespace Lanlafen.DORSANEX.CSharpIntelliSense;

public sealed class RoslynWorkspaceManager : IDisposable
{
    /// <summary>
    /// Upper limit on script length in characters, checked by ValidateCode.
    /// </summary>
    private const int MaximumCodeLength = 500_000;
    /// <summary>
    /// The limit counts sessions from every user together.
    /// </summary>
    private const int MaximumSessionCount = 16;
    /// <summary>
    /// The timer runs every minute, so an idle session is removed between ten and about eleven
    /// minutes after its last operation ends.
    /// </summary>
    private static readonly TimeSpan SessionIdleTimeout = TimeSpan.FromMinutes(10);

    /// <summary>
    /// Guards the dictionary, the disposed flag and each session's ActiveOperations, Closed and
    /// LastAccess.
    /// </summary>
    private readonly object sync = new();
    private readonly Dictionary<Guid, Session> sessions = new();
    /// <summary>
    /// Four analysis slots shared by all sessions; an operation waits on its session's Gate before
    /// it waits for a slot.
    /// </summary>
    private readonly SemaphoreSlim analysisSlots = new(4);
    private readonly Timer cleanupTimer;
    private bool disposed;

    public RoslynWorkspaceManager()
    {
        cleanupTimer = new Timer(_ => RemoveIdleSessions(), null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
    }

    public ScriptSessionInfo Open(string userSid, AssemblyReferenceProvider references, OpenScriptRequest request)
    {
        // Validation runs before the lock, so bad input throws ArgumentException without touching
        // shared state.
        ValidateCode(request.Code, request.Version);
        lock (sync) {
            ObjectDisposedException.ThrowIf(disposed, this);
            if (sessions.Count >= MaximumSessionCount)
                throw new InvalidOperationException("Too many open IntelliSense sessions.");
            var id = Guid.NewGuid();
            var script = new CSharpScriptDocument(references, request.Code, request.Version);
            sessions.Add(id, new Session { UserSid = userSid, Context = new SessionContext { Script = script } });
            return new ScriptSessionInfo(id, request.Version, IntelliSenseStatus.Success);
        }
    }

    public async Task<ScriptSessionInfo> UpdateAsync(string userSid, UpdateScriptRequest request,
        CancellationToken cancellationToken)
    {
        ValidateCode(request.Code, request.Version);
        Session session;
        lock (sync) {
            ObjectDisposedException.ThrowIf(disposed, this);
            // A session owned by another user returns the same status as an unknown id.
            if (!sessions.TryGetValue(request.SessionId, out session!) || session.UserSid != userSid)
                return new ScriptSessionInfo(request.SessionId, request.Version, IntelliSenseStatus.SessionNotFound);
            // Counting the operation before the lock is released stops Close or the idle timer
            // from disposing the session while it is in use; the finally block undoes the count.
            session.ActiveOperations++;
        }

        try {
            return await ExecuteAsync(session, async (context, operationToken) => {
                var script = context.Script;
                // An older version is refused and the current version is reported; for example,
                // with the script at version 5, a request for version 3 returns VersionConflict
                // with 5.
                if (request.Version < script.Version)
                    return new ScriptSessionInfo(request.SessionId, script.Version, IntelliSenseStatus.VersionConflict);
                // The same version succeeds only if the text is identical, so resending an update
                // is harmless but a different text under a reused number conflicts.
                if (request.Version == script.Version) {
                    var currentText = await script.Snapshot.GetTextAsync(operationToken).ConfigureAwait(false);
                    return currentText.ToString() == request.Code
                        ? new ScriptSessionInfo(request.SessionId, script.Version, IntelliSenseStatus.Success)
                        : new ScriptSessionInfo(request.SessionId, script.Version, IntelliSenseStatus.VersionConflict);
                }
                script.Update(request.Code, request.Version);
                // The cached completions refer to the old text, so they are dropped.
                context.Completions = null;
                return new ScriptSessionInfo(request.SessionId, script.Version, IntelliSenseStatus.Success);
            }, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (session.CancellationSource.IsCancellationRequested &&
            !cancellationToken.IsCancellationRequested) {
            // Reached only when the session's own token was cancelled by Close or Dispose while
            // the caller's token was not; cancellation by the caller still propagates.
            return new ScriptSessionInfo(request.SessionId, request.Version, IntelliSenseStatus.SessionNotFound);
        }
        finally {
            lock (sync) {
                session.ActiveOperations--;
                // Idle time is measured from the end of the last operation.
                session.LastAccess = DateTimeOffset.UtcNow;
                // If the session was closed while this operation ran, the last operation to finish
                // disposes it.
                if (session.Closed && session.ActiveOperations == 0)
                    DisposeSession(session);
            }
        }
    }

    /// <summary>
    /// Generic entry point for other features, with the same lookup, ownership check and busy
    /// counting as UpdateAsync.
    /// </summary>
    internal async Task<IntelliSenseResponse<T>> ExecuteAsync<T>(string userSid, Guid id,
        Func<SessionContext, CancellationToken, Task<IntelliSenseResponse<T>>> action, CancellationToken cancellationToken)
        where T : class
    {
        Session session;
        lock (sync) {
            ObjectDisposedException.ThrowIf(disposed, this);
            if (!sessions.TryGetValue(id, out session!) || session.UserSid != userSid)
                return new IntelliSenseResponse<T>(IntelliSenseStatus.SessionNotFound);
            session.ActiveOperations++;
        }

        try {
            return await ExecuteAsync<IntelliSenseResponse<T>>(session, action, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (session.CancellationSource.IsCancellationRequested &&
            !cancellationToken.IsCancellationRequested) {
            return new IntelliSenseResponse<T>(IntelliSenseStatus.SessionNotFound);
        }
        finally {
            lock (sync) {
                session.ActiveOperations--;
                session.LastAccess = DateTimeOffset.UtcNow;
                if (session.Closed && session.ActiveOperations == 0)
                    DisposeSession(session);
            }
        }
    }

    private async Task<T> ExecuteAsync<T>(Session session, Func<SessionContext, CancellationToken, Task<T>> action,
        CancellationToken cancellationToken)
    {
        // The linked token fires when either the caller cancels or the session is closed.
        using var linkedCancellation =
            CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, session.CancellationSource.Token);
        var operationToken = linkedCancellation.Token;
        // A queued operation waits on its own session's Gate without holding an analysis slot, so
        // it does not block other sessions.
        await session.Gate.WaitAsync(operationToken).ConfigureAwait(false);
        try {
            await analysisSlots.WaitAsync(operationToken).ConfigureAwait(false);
            try {
                // Cancellation may have arrived while waiting for the slot, so it is checked again
                // before the action runs.
                operationToken.ThrowIfCancellationRequested();
                return await action(session.Context, operationToken).ConfigureAwait(false);
            }
            finally {
                analysisSlots.Release();
            }
        }
        finally {
            session.Gate.Release();
        }
    }

    public void Close(string userSid, Guid id)
    {
        Session? session;
        lock (sync) {
            if (!sessions.TryGetValue(id, out session) || session.UserSid != userSid)
                return;
            // Removal under the lock keeps new operations from finding the session; cancellation
            // happens afterwards, outside the lock.
            _ = sessions.Remove(id);
        }
        CancelSession(session);
    }

    private void CancelSession(Session session)
    {
        try {
            // The finally block marks the session closed even if a cancellation callback throws.
            session.CancellationSource.Cancel();
        }
        finally {
            lock (sync) {
                session.Closed = true;
                // Busy sessions are left for their last operation's finally block to dispose.
                if (session.ActiveOperations == 0)
                    DisposeSession(session);
            }
        }
    }

    private void RemoveIdleSessions()
    {
        lock (sync) {
            var cutoff = DateTimeOffset.UtcNow - SessionIdleTimeout;
            // ToArray takes a snapshot because removing entries while enumerating the dictionary
            // would throw; busy sessions are skipped.
            foreach (var pair in sessions
                .Where(pair => pair.Value.ActiveOperations == 0 && pair.Value.LastAccess < cutoff).ToArray())
            {
                _ = sessions.Remove(pair.Key);
                DisposeSession(pair.Value);
            }
        }
    }

    private static void ValidateCode(string? code, int version)
    {
        // A null script, one longer than 500,000 characters, or a version below 1 is rejected, so
        // valid versions start at 1.
        if (code == null || code.Length > MaximumCodeLength || version < 1)
            throw new ArgumentException("Invalid script size or version.");
    }

    /// <summary>
    /// Called under the lock, either once no operations remain or from the idle timer on a session
    /// with no operations.
    /// </summary>
    private static void DisposeSession(Session session)
    {
        session.Context.Completions = null;
        session.Context.Script.Dispose();
        session.Gate.Dispose();
        session.CancellationSource.Dispose();
    }

    public void Dispose()
    {
        cleanupTimer.Dispose();
        Session[] closingSessions;
        lock (sync) {
            // After this, Open, UpdateAsync and ExecuteAsync throw ObjectDisposedException, and
            // Close returns because the dictionary is empty.
            disposed = true;
            closingSessions = sessions.Values.ToArray();
            sessions.Clear();
        }
        // Each session is cancelled outside the lock; busy ones are disposed when their last
        // operation ends.
        foreach (var session in closingSessions)
            CancelSession(session);
    }
}

/// <summary>
/// Per-session state; the mutable properties are read and changed only under the manager's sync
/// lock.
/// </summary>
internal sealed class Session
{
    public required string UserSid { get; init; }
    public required SessionContext Context { get; init; }
    /// <summary>
    /// A count of one allows a single operation at a time on this session.
    /// </summary>
    public SemaphoreSlim Gate { get; } = new(1);
    public CancellationTokenSource CancellationSource { get; } = new();
    public int ActiveOperations { get; set; }
    public bool Closed { get; set; }
    /// <summary>
    /// Starts at creation time, so a session that is never used still expires after the idle
    /// timeout.
    /// </summary>
    public DateTimeOffset LastAccess { get; set; } = DateTimeOffset.UtcNow;
}

internal sealed class SessionContext
{
    public required CSharpScriptDocument Script { get; init; }
    /// <summary>
    /// Cleared on each newer update and on disposal.
    /// </summary>
    public CompletionResult? Completions { get; set; }
}

public enum IntelliSenseStatus
{
    Success,
    VersionConflict,
    SessionNotFound
}

/// <summary>
/// Data defaults to null, so status-only responses such as SessionNotFound carry no payload.
/// </summary>
public sealed record IntelliSenseResponse<T>(IntelliSenseStatus Status, T? Data = null)
    where T : class;
