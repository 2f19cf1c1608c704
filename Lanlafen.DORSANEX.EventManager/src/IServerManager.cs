/*
 * Reports whether the server with the given numeric identifier is active.
 */
namespace Lanlafen.DORSANEX.EventManager;

    public interface IServerManager
    {
        bool ServerIsActive(long serverId);
    }
