/*
 * Supplies the ORM domain by calling the injected resolver's Demand on every read of Domain, with
 * no caching. Dispose releases nothing.
 */
using DORSANEX.Core.DO.Domain;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace DORSANEX.Adapter.Core.Host;

public class HostDomainProvider : IDomainProvider
{
    private readonly IDomainResolver domainResolver;

    public Lanlafen.Orm.Domain Domain => domainResolver.Demand();

    public void Dispose() { }

    public HostDomainProvider(IDomainResolver domainResolver)
    {
        this.domainResolver = domainResolver;
    }
}
