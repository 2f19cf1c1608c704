/*
 * Pairs an ORM session with the impersonation context set on it and forwards every execution call
 * to that session unchanged. Instances come from the internal constructor, which the Impersonate
 * session extension calls. Executors call the internal Execute* wrappers, so code outside the
 * assembly sees only the session, the context and disposal.
 */
using System;
using System.Threading.Tasks;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
/// Represents a session that is impersonated, allowing actions to be executed under the context of a specific user.
/// </summary>
public class ImpersonatedSession : IDisposable
{
    private readonly Session session;
    private readonly ImpersonationContext impersonationContext;

    /// <summary>
    /// Exposed so callers can reach the underlying session, for example to attach a command tracer.
    /// </summary>
    public Session Session => session;
    

    public ImpersonationContext Context => impersonationContext;

    internal void ExecuteTransactionally(Action action)
    {
        session.ExecuteTransactionally(action);
    }

    internal TResult ExecuteTransactionally<TResult>(Func<TResult> action)
    {
        return session.ExecuteTransactionally(action);
    }

    internal void ExecuteNonTransactionally(Action action)
    {
        session.ExecuteNonTransactionally(action);
    }

    internal TResult ExecuteNonTransactionally<TResult>(Func<TResult> action)
    {
        return session.ExecuteNonTransactionally(action);
    }

    internal void ExecuteTransactionallyWithReprocessing(
        Action action,
        HandleReprocessableExceptionStrategy failureHandlingStrategy = null)
    {
        session.ExecuteTransactionallyWithReprocessing(action, failureHandlingStrategy);
    }

    internal TResult ExecuteTransactionallyWithReprocessing<TResult>(
        Func<TResult> action,
        HandleReprocessableExceptionStrategy failureHandlingStrategy = null)
    {
       return session.ExecuteTransactionallyWithReprocessing(action, failureHandlingStrategy);
    }

    internal Task ExecuteTransactionallyAsync(Func<Task> action)
    {
        return session.ExecuteTransactionallyAsync(action);
    }

    internal Task<TResult> ExecuteTransactionallyAsync<TResult>(Func<Task<TResult>> action)
    {
        return session.ExecuteTransactionallyAsync(action);
    }

    internal Task ExecuteNonTransactionallyAsync(Func<Task> action)
    {
        return session.ExecuteNonTransactionallyAsync(action);
    }

    internal Task<TResult> ExecuteNonTransactionallyAsync<TResult>(Func<Task<TResult>> action)
    {
        return session.ExecuteNonTransactionallyAsync(action);
    }

    public void Dispose()
    {
        // The context is disposed before the session, so the localization scope ends while the
        // session it is bound to still exists.
        impersonationContext.Dispose();
        session.Dispose();
    }

    /// <summary>
    /// Takes ownership of both objects; Dispose releases them.
    /// </summary>
    internal ImpersonatedSession(Session session, ImpersonationContext impersonationContext)
    {
        this.session = session;
        this.impersonationContext = impersonationContext;
    }
}
