/*
 * Describes a server by id, name, host and optional port, with an error flag and error text.
 */
using DORSANEX.Core.Threading;
using Newtonsoft.Json;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ServerWithSettingsModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string HostName { get; set; }

        /// <summary>
        /// Null when no port is set.
        /// </summary>
        public uint? Port { get; set; }

        public bool HasErrors { get; set; }

        public string ServerErrors { get; set; }
    }
}
