/*
 * Optional overrides that DatabaseContext applies to its session configuration.
 */
using Lanlafen.Orm.Configuration;

namespace DORSANEX.Core.DO.Context;

public sealed class DatabaseSessionPolicy
{
	public ReaderPreloadingPolicy? ReaderPreloading { get; set; }

	public int? CommandTimeout { get; set; }
}
