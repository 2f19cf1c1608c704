using System;
using Microsoft.Extensions.DependencyInjection;
using System.Security;
using System.Threading.Tasks;
using DORSANEX.Core.Tracing;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
/// Provides functionality to execute actions within a session context.
/// </summary>
public class SystemSessionExecutor : ISystemSessionExecutor
{
    private readonly IDomainResolver domainResolver;
    private readonly IOrmCommandTracerProvider ormCommandTracerProvider;
    private readonly IUserStore userStore;

    /// <summary>
    /// Executes the specified action within a session context, allowing for transactional control.
    /// </summary>
    /// <remarks>
    /// This method opens a session for the system user and executes the provided action 
    /// according to the specified transaction mode. The available transaction modes include:
    /// <list type="bullet">
    /// <item>
    /// <term><see cref="TransactionMode.Normal"/></term>
    /// <description>Executes the action within a normal transaction. 
    /// If an exception occurs, the transaction is aborted.</description>
    /// </item>
    /// <item>
    /// <term><see cref="TransactionMode.NonTransactional"/></term>
    /// <description>Executes the action without a transaction. No abort occurs on exceptions.</description>
    /// </item>
    /// <item>
    /// <term><see cref="TransactionMode.TransactionalWithReprocessing"/></term>
    /// <description>Executes the action within a transaction and reprocesses it in case of 
    /// exceptions that are considered transient (e.g., deadlock victims).</description>
    /// </item>
    /// </list>
    /// </remarks>
    /// <seealso cref="TransactionMode"/>
    public void Execute(Action action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null)
    {
        var domain = domainResolver.Demand();
        // Always runs under the fixed system-account SID, which the localization rule in
        // ImpersonationContext also matches. Changing it here requires changing it there too.
        var context = userStore.GetUserInfoBySid(User.SystemUser);
        // This opens a User-type session, unlike UpdateSessionExecutor, which opens a System-type
        // session for the same account.
        using var session = domain.OpenUserSession(context);
        ormCommandTracerProvider.Get()?.AttachToSession(session.Session);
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

    /// <summary>
    /// Executes an action within a session context, allowing for transactional control.
    /// </summary>
    /// <remarks>
    /// This method opens a session for the system user and executes the provided action according to the 
    /// specified transaction mode. The available transaction modes define how the action is processed, 
    /// including support for automatic reprocessing of transient exceptions.
    /// 
    /// The transaction mode options are:
    /// - <see cref="TransactionMode.Normal"/>: Executes the action in a normal transaction. If an exception occurs, the transaction is aborted.
    /// - <see cref="TransactionMode.NonTransactional"/>: Executes the action without a transaction. Exceptions do not result in an abort.
    /// - <see cref="TransactionMode.TransactionalWithReprocessing"/>: Executes the action in a transaction and reprocesses it if a transient exception occurs.
    /// 
    /// Use this method in scenarios where controlled execution of actions is required based on transaction semantics.
    /// </remarks>
    /// <param name="action">The delegate representing the action to be executed within the session.</param>
    /// <param name="mode">The transaction mode used to execute the action. Defaults to <see cref="TransactionMode.Normal"/>.</param>
    /// <returns>The result of the executed action, allowing any return value from the delegate to be retrieved.</returns>
    /// <seealso cref="TransactionMode"/>
    public TResult Execute<TResult>(Func<TResult> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null)
    {
        var domain = domainResolver.Demand();
        // Uses the same fixed system SID as the void overload.
        var context = userStore.GetUserInfoBySid(User.SystemUser);
        using var session = domain.OpenUserSession(context);
        ormCommandTracerProvider.Get()?.AttachToSession(session.Session);
        switch (mode)
        {
            case TransactionMode.Normal:
                return session.ExecuteTransactionally(action);
            case TransactionMode.NonTransactional:
                return session.ExecuteNonTransactionally(action);
            case TransactionMode.TransactionalWithReprocessing:
                return session.ExecuteTransactionallyWithReprocessing(action, failureHandlingStrategy);
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Asynchronously executes an action within a session context, allowing for transactional control.
    /// </summary>
    /// <remarks>
    /// This method opens a session for the system user and executes the provided action 
    /// according to the specified transaction mode in an asynchronous manner. The available transaction modes include:
    /// <list type="bullet">
    /// <item>
    /// <term><see cref="TransactionMode.Normal"/></term>
    /// <description>Executes the action within a normal transaction. 
    /// If an exception occurs, the transaction is aborted.</description>
    /// </item>
    /// <item>
    /// <term><see cref="TransactionMode.NonTransactional"/></term>
    /// <description>Executes the action without a transaction. No abort occurs on exceptions.</description>
    /// </item>
    /// </list>
    /// </remarks>
    /// <seealso cref="TransactionMode"/>
    public async Task ExecuteAsync(Func<Task> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null)
    {
        // Reprocessing mode reaches the default branch and throws; the failure strategy parameter
        // is not used.
        var domain = domainResolver.Demand();
        var context = userStore.GetUserInfoBySid(User.SystemUser);
        using var session = domain.OpenUserSession(context);
        ormCommandTracerProvider.Get()?.AttachToSession(session.Session);
        switch (mode)
        {
            case TransactionMode.Normal:
                await session.ExecuteTransactionallyAsync(action);
                break;
            case TransactionMode.NonTransactional:
                await session.ExecuteNonTransactionallyAsync(action);
                break;
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Asynchronously executes an action within a session context, allowing for transactional control.
    /// </summary>
    /// <remarks>
    /// This method opens a session for the system user and executes the provided action asynchronously according to the 
    /// specified transaction mode.
    /// 
    /// The transaction mode options are:
    /// <list type="bullet">
    /// <item>
    /// <term><see cref="TransactionMode.Normal"/></term>
    /// <description>Executes the action in a normal transaction. If an exception occurs, the transaction is aborted.</description>
    /// </item>
    /// <item>
    /// <term><see cref="TransactionMode.NonTransactional"/></term>
    /// <description>Executes the action without a transaction. Exceptions do not result in an abort.</description>
    /// </item>
    /// </list>
    /// </remarks>
    /// <param name="action">The delegate representing the asynchronous action to be executed within the session.</param>
    /// <param name="mode">The transaction mode used to execute the action. Defaults to <see cref="TransactionMode.Normal"/>.</param>
    /// <returns>A task representing the result of the executed asynchronous action.</returns>
    public async Task<TResult> ExecuteAsync<TResult>(Func<Task<TResult>> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null)
    {
        var domain = domainResolver.Demand();
        // Uses the same fixed system SID and gives the same rejection of reprocessing mode.
        var context = userStore.GetUserInfoBySid(User.SystemUser);
        using var session = domain.OpenUserSession(context);
        ormCommandTracerProvider.Get()?.AttachToSession(session.Session);
        switch (mode)
        {
            case TransactionMode.Normal:
                return await session.ExecuteTransactionallyAsync(action);
            case TransactionMode.NonTransactional:
                return await session.ExecuteNonTransactionallyAsync(action);
            default:
                throw new NotSupportedException();
        }
    }
    
    public SystemSessionExecutor(IDomainResolver domainResolver, IOrmCommandTracerProvider ormCommandTracerProvider, IUserStore userStore)
    {
        this.domainResolver = domainResolver;
        this.ormCommandTracerProvider = ormCommandTracerProvider;
        this.userStore = userStore;
    }
}
