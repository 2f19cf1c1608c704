using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// The mapper built from the common, catalog and order profiles.
	/// </summary>
	public interface ICommonProfileMapper
	{
		/// <summary>
		/// The configuration of the profiles, for projecting queries.
		/// </summary>
		IConfigurationProvider ConfigurationProvider { get; }

		/// <summary>
		/// Maps <paramref name="source"/> to a new <typeparamref name="TDestination"/>.
		/// </summary>
		TDestination Map<TDestination>(object source);
	}
}
