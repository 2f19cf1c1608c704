/*
 * Holds a domain configuration supplied at construction and exposes it unchanged through an
 * interface.
 */
using Lanlafen.Orm.Configuration;

namespace DORSANEX.Core.DO.Domain
{
	public interface IDomainConfigurationProvider
	{
		DomainConfiguration Configuration { get; }
	}

	public class DomainConfigurationProvider(DomainConfiguration configuration) : IDomainConfigurationProvider
	{
		public DomainConfiguration Configuration { get; } = configuration;
	}
}
