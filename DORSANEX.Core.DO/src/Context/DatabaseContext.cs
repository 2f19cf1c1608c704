/*
 * Ties one ORM session and its transaction to a non-root DI scope, opening both lazily the first
 * time Session or BuildEntity is used. The session factory applies any DatabaseSessionPolicy
 * overrides, attaches a command tracer if one is supplied and opens the transaction in the same
 * step. Complete commits and closes them, then commits the notification transaction. Dispose runs
 * Rollback, which closes them without completing. Complete and Rollback share one lock, so a
 * Dispose after Complete does nothing.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Domain;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Notification;
using DORSANEX.Core.Threading;
using DORSANEX.Core.Tracing;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;

namespace DORSANEX.Core.DO.Context;

public sealed class DatabaseContext : IDatabaseContext, IRequestContext
{
	private readonly IDomainProvider domainProvider;
	private readonly INotificationTransaction notificationTransaction;
	private readonly IOrmCommandTracerProvider ormCommandTracerProvider;
	private readonly DatabaseSessionPolicy sessionPolicy;
	private readonly ExceptionTolerantLazy<Lanlafen.Orm.Session> lazySession;
	private readonly BooleanLock booleanLock = new BooleanLock();
	private TransactionScope transaction;

	public DatabaseContext(IDomainProvider domainProvider, INotificationTransaction notificationTransaction, IDIScopeValidator scopeValidator, IOrmCommandTracerProvider ormCommandTracerProvider, DatabaseSessionPolicy sessionPolicy = null)
	{
		// Construction is refused in the root DI scope.
		scopeValidator.EnsureItIsNotRootScope();
		this.domainProvider = domainProvider;
		this.notificationTransaction = notificationTransaction;
		this.ormCommandTracerProvider = ormCommandTracerProvider;
		this.sessionPolicy = sessionPolicy ?? new DatabaseSessionPolicy();

		this.lazySession = BuildLazySession();
	}

	/// <summary>
	/// Use <see cref="BuildEntity{T}"/> to create new entity
	/// </summary>
	public Session Session => this.lazySession.Value;

	private ExceptionTolerantLazy<Session> BuildLazySession()
	{
		return new ExceptionTolerantLazy<Session>(() =>
		{
			var domain = domainProvider.Domain;
			var configuration = domain.Configuration.Sessions.Default;
			// The default configuration is cloned only when an override exists, so overrides never
			// change the domain's shared default.
			if (sessionPolicy.ReaderPreloading.HasValue || sessionPolicy.CommandTimeout.HasValue)
			{
				configuration = configuration.Clone();
				if (sessionPolicy.ReaderPreloading.HasValue)
				{
					configuration.ReaderPreloading = sessionPolicy.ReaderPreloading.Value;
				}

				if (sessionPolicy.CommandTimeout.HasValue)
				{
					configuration.DefaultCommandTimeout = sessionPolicy.CommandTimeout.Value;
				}
			}

			var session = domain.OpenSession(configuration);
			var ormCommandTracer = this.ormCommandTracerProvider.Get();
			ormCommandTracer?.AttachToSession(session);
			// The transaction field is set here as a side effect; Complete and Rollback rely on it
			// whenever IsValueCreated is true.
			this.transaction = session.OpenTransaction();

			return session;
		});
	}

	public void Complete()
	{
		if (!this.booleanLock.TryAcquire())
		{
			return;
		}

		// Skips ORM work when Session was never read, so no session is opened just to be closed.
		if (this.lazySession.IsValueCreated)
		{
			try
			{
				this.transaction?.Complete();
				this.transaction?.Dispose();
			}
			catch (Lanlafen.Orm.Validation.ValidationFailedException e)
			{
				// ORM validation errors surface as OrmValidationException, and the notification
				// commit below is then skipped.
				throw new OrmValidationException(e);
			}
			finally
			{
				this.transaction = null;
				this.lazySession.Value?.Dispose();
			}
		}
		// Runs even when no session was opened, but is never reached on the Rollback path.
		this.notificationTransaction?.Commit();
	}

	private void Rollback()
	{
		if (!this.booleanLock.TryAcquire())
		{
			return;
		}

		if (this.lazySession.IsValueCreated)
		{
			// Disposes the transaction without calling Complete, unlike Complete.
			this.transaction?.Dispose();
			this.transaction = null;
			this.lazySession.Value?.Dispose();
		}
	}

	public T BuildEntity<T>()
	{
		return new DataObjectsEntityBuilder<T>().Build(Session);
	}

	public void Dispose()
	{
		Rollback();
	}
}
