/*
 * Looks up a stored Server record by id inside a system session and reduces it to the id, name,
 * host name and port needed to reach that DORSANEX Server. Port is nullable, so callers must check
 * it before building an address.
 */
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed record DorsanexServerEndpoint(
	long ServerId,
	string Name,
	string HostName,
	uint? Port);

public static class DorsanexServerEndpointExtensions
{
	/// <summary>
	/// Copies four fields into an immutable record, so later code works with the record rather than
	/// the Server entity.
	/// </summary>
	public static DorsanexServerEndpoint ToDorsanexServerEndpoint(this Server server)
	{
		ArgumentNullException.ThrowIfNull(server);
		return new DorsanexServerEndpoint(server.Id, server.Name, server.HostName, server.Port);
	}
}

public class DorsanexServerEndpointProvider : IDorsanexServerEndpointProvider
{
	public DorsanexServerEndpoint GetById(long serverId) =>
		systemSessionExecutor.Execute(() => Query.Single<Server>(serverId).ToDorsanexServerEndpoint());

	public DorsanexServerEndpointProvider(ISystemSessionExecutor systemSessionExecutor)
	{
		this.systemSessionExecutor = systemSessionExecutor;
	}

	private readonly ISystemSessionExecutor systemSessionExecutor;
}
