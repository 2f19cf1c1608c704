using System;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
/// Provides functionality to execute actions within a Lanlafen ORM session context with transactional control during update operations.
/// </summary>
public class UpdateSessionExecutor : IUpdateSessionExecutor
{
    private readonly IDomainResolver domainResolver;
    private readonly IUserStore userStore;

    /// <summary>
    /// Executes the specified action within a transaction using the system user context.
    /// </summary>
    /// <remarks>
    /// This method opens a system session impersonating the system user, allowing access to database operations under the system user context.
    /// It executes the provided action within a transaction, ensuring that all operations are atomic and can be rolled back in case of an error.
    /// </remarks>
    /// <param name="action">The action to execute transactionally.</param>
    public void ExecuteTransactionally(Action action)
    {
        var domain = domainResolver.Demand();
        var context = userStore.GetUserInfoBySid(User.SystemUser);
        // Uses SessionType.System rather than the default User type, and no command tracer is
        // attached.
        using var impersonatedSession = domain.OpenUserSession(context, SessionType.System);
        impersonatedSession.ExecuteTransactionally(action);
    }


    /// <summary>
    /// Executes a given function within a transaction using the system user context and returns the result.
    /// </summary>
    /// <remarks>
    /// This method opens a system session impersonating the system user, allowing access to database operations under the system user context. 
    /// The action is executed transactionally, ensuring atomicity and allowing rollback in case of failures. If an exception occurs during execution, the transaction will be rolled 
    /// back and no changes made to the database.
    /// </remarks>
    /// <param name="action">The action to execute transactionally.</param>
    /// <returns>The result of the function executed transactionally.</returns>
    public TResult ExecuteTransactionally<TResult>(Func<TResult> action)
    {
        var domain = domainResolver.Demand();
        var context = userStore.GetUserInfoBySid(User.SystemUser);
        // This is the same System-type session as in the void overload, and the result is returned
        // once the transaction completes.
        using var impersonatedSession = domain.OpenUserSession(context, SessionType.System);
        return impersonatedSession.ExecuteTransactionally(action);
    }

    /// <summary>
    /// Initializes a new instance of the UpdateSessionExecutor class.
    /// </summary>
    /// <param name="domainResolver">An instance of IDomainResolver used to resolve the specific domain for executing actions.</param>
    /// <param name="userStore">An instance of IUserStore used to retrieve user information required for executing actions within the session context.</param>
    public UpdateSessionExecutor(IDomainResolver domainResolver, IUserStore userStore)
    {
        this.domainResolver = domainResolver;
        this.userStore = userStore;
    }
}
