/*
 * Declares resolution of a server endpoint from a numeric server id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDorsanexServerEndpointProvider
    {
        DorsanexServerEndpoint GetById(long serverId);
    }
}
