using AutoMapper;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class CommonProfileMapper : Mapper, ICommonProfileMapper
	{
		static IConfigurationProvider GetConfigurationProvider()
		{
			var provider = new MapperConfiguration(cfg =>
			{
				cfg.AddProfile<CommonProfile>();
				cfg.AddProfile<CatalogProfile>();
				cfg.AddProfile<OrderProfile>();
			});

			// Validates every profile once at construction, so a misconfigured map fails here
			// instead of at the first mapping call.
			provider.AssertConfigurationIsValid();
			return provider;
		}

		public CommonProfileMapper()
			: base(GetConfigurationProvider())
		{
		}
	}
}
