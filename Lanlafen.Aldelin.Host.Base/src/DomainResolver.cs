/*
 * Demand calls the supplied factory on every request and returns whatever Domain it yields.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Base;

public class DomainResolver : IDomainResolver
{
    private readonly Func<Domain> factory;

    public Domain Demand()
    {
        return factory();
    }

    public DomainResolver(Func<Domain> factory)
    {
        this.factory = factory;
    }
}
