/*
 * Defines a not-found exception for a server state. The message is fixed English text quoting the
 * given state name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;

    public class ServerStateNotFound: BusinessObjectNotFoundException
    {
        public ServerStateNotFound(string statName)
            : base("Server state '" + statName + "' not found") { }
    }
}
