/*
 * Runs delegates inside a fresh ORM session that impersonates the user with the given SID. Every
 * overload follows the same order: look up the user info by SID, open an impersonated user session
 * from the resolved domain, attach the ORM command tracer when the provider returns one, then run
 * the delegate in the chosen transaction mode. The session lives only for the call. It is disposed
 * when the method returns, or, in the async overloads, after the awaited work finishes.
 */
using System;
using System.Threading.Tasks;
using DORSANEX.Core.Tracing;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
/// Executes actions within a session impersonating the user with the given SID.
/// </summary>
public class CommonSessionExecutor : ICommonSessionExecutor
{
    private readonly IDomainResolver domainResolver;
    private readonly IOrmCommandTracerProvider ormCommandTracerProvider;
    private readonly IUserStore userStore;

    public void Execute(string userSid, Action action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null)
    {
        // If this lookup yields null, a deactivated user or a deleted user, opening the
        // impersonated session throws before the action runs.
        var userInfo = userStore.GetUserInfoBySid(userSid);
        using var session = domainResolver.Demand().OpenUserSession(userInfo);
        // Tracing is optional: when the provider returns null, attachment is skipped.
        ormCommandTracerProvider.Get()?.AttachToSession(session.Session);
        // Only TransactionalWithReprocessing passes failureHandlingStrategy on; any undefined enum
        // value throws NotSupportedException.
        switch (mode)
        {
            case TransactionMode.Normal:
                session.ExecuteTransactionally(action);
                break;
            case TransactionMode.NonTransactional:
                session.ExecuteNonTransactionally(action);
                break;
            case TransactionMode.TransactionalWithReprocessing:
                session.ExecuteTransactionallyWithReprocessing(action, failureHandlingStrategy);
                break;
            default:
                throw new NotSupportedException();
        }
    }

    public TResult Execute<TResult>(string userSid, Func<TResult> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null)
    {
        var userInfo = userStore.GetUserInfoBySid(userSid);
        using var session = domainResolver.Demand().OpenUserSession(userInfo);
        ormCommandTracerProvider.Get()?.AttachToSession(session.Session);
        // This is the same dispatch as the void overload, returning the delegate's result before
        // the session is disposed.
        return mode switch
        {
            TransactionMode.Normal => session.ExecuteTransactionally(action),
            TransactionMode.NonTransactional => session.ExecuteNonTransactionally(action),
            TransactionMode.TransactionalWithReprocessing => session.ExecuteTransactionallyWithReprocessing(action, failureHandlingStrategy),
            _ => throw new NotSupportedException()
        };
    }

    public async Task ExecuteAsync(string userSid, Func<Task> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null)
    {
        var userInfo = userStore.GetUserInfoBySid(userSid);
        // The using declaration spans the await, so the session stays open until the awaited
        // delegate finishes.
        using var session = domainResolver.Demand().OpenUserSession(userInfo);
        ormCommandTracerProvider.Get()?.AttachToSession(session.Session);
        // The async overloads accept only Normal and NonTransactional.
        // TransactionalWithReprocessing reaches the else branch and throws after the session has
        // already opened.
        if (mode == TransactionMode.Normal)
        {
            await session.ExecuteTransactionallyAsync(action);
        }
        else if (mode == TransactionMode.NonTransactional)
        {
            await session.ExecuteNonTransactionallyAsync(action);
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    public async Task<TResult> ExecuteAsync<TResult>(string userSid, Func<Task<TResult>> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null)
    {
        var userInfo = userStore.GetUserInfoBySid(userSid);
        using var session = domainResolver.Demand().OpenUserSession(userInfo);
        ormCommandTracerProvider.Get()?.AttachToSession(session.Session);
        if (mode == TransactionMode.Normal)
        {
            return await session.ExecuteTransactionallyAsync(action);
        }
        if (mode == TransactionMode.NonTransactional)
        {
            return await session.ExecuteNonTransactionallyAsync(action);
        }
        // Reached for TransactionalWithReprocessing or any undefined mode value.
        throw new NotSupportedException();
    }

    public CommonSessionExecutor(IDomainResolver domainResolver, IOrmCommandTracerProvider ormCommandTracerProvider, IUserStore userStore)
    {
        this.domainResolver = domainResolver;
        this.ormCommandTracerProvider = ormCommandTracerProvider;
        this.userStore = userStore;
    }
}
