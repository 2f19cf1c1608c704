/*
 * Defines not-found exceptions for a server, looked up by no key, by numeric id or by name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;

    public class DorsanexServerNotFound: BusinessObjectNotFoundException
    {

        public DorsanexServerNotFound()
            : base("DORSANEX server not found") { }

        /// <summary>
        /// Only this overload passes the id to the base as well as putting it into the message.
        /// </summary>
        public DorsanexServerNotFound(long serverId)
            : base(serverId, $"DORSANEX server with id '{serverId}' not found") { }

        public DorsanexServerNotFound(string serverName)
            : base("DORSANEX server with name '" + serverName + "' not found") { }
    }
}
