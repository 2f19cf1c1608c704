/*
 * Builds the ORM domain from the configuration provider the first time Domain is read, then
 * returns that same instance. Dispose may be called repeatedly: only the first call passes the
 * lock, and it disposes the domain only if one was built.
 */
using DORSANEX.Core.Threading;
using System;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Domain;

public interface IDomainProvider : IDisposable
{
	Lanlafen.Orm.Domain Domain { get; }
}

public class DomainProvider : IDomainProvider
{
	private readonly ExceptionTolerantLazy<Lanlafen.Orm.Domain> domain;
	private BooleanLock disposeLock = new BooleanLock();

	public DomainProvider(IDomainConfigurationProvider config)
	{
		this.domain = new ExceptionTolerantLazy<Lanlafen.Orm.Domain>(() => Lanlafen.Orm.Domain.Build(config.Configuration));
	}

	public Lanlafen.Orm.Domain Domain => this.domain.Value;

	protected virtual void Dispose(bool disposing)
	{
		if (this.disposeLock.TryAcquire())
		{
			// Checking IsValueCreated first matters because reading Domain would build a domain
			// just to dispose it.
			if (disposing && this.domain.IsValueCreated)
			{
				this.Domain.Dispose();
			}
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
