/*
 * Exposes one AutoMapper mapper built from the common, catalog and order profiles, and forwards
 * Map and the configuration provider to it.
 */
using AutoMapper;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class CommonProfileMapper : ICommonProfileMapper
	{
		// AutoMapper's Mapper is sealed, so the mapper is held rather than derived from.
		private readonly IMapper mapper;

		public IConfigurationProvider ConfigurationProvider => mapper.ConfigurationProvider;

		public TDestination Map<TDestination>(object source) => mapper.Map<TDestination>(source);

		static IConfigurationProvider GetConfigurationProvider()
		{
			var provider = new MapperConfiguration(cfg =>
			{
				cfg.AddProfile<CommonProfile>();
				cfg.AddProfile<CatalogProfile>();
				cfg.AddProfile<OrderProfile>();
			});

			// Validation throws when a profile leaves a destination member unmapped, so a bad
			// profile fails when the mapper is constructed rather than on the first Map call.
			provider.AssertConfigurationIsValid();
			return provider;
		}

		public CommonProfileMapper()
		{
			mapper = new Mapper(GetConfigurationProvider());
		}
	}
}
