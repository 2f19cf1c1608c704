/*
 * Microservice settings: the host API address, which the URL resolver prefers over the gateway
 * Host, and the database connection.
 */
using Lanlafen.DORSANEX.LicenseManagement;

namespace DORSANEX.Core.Microservice.Options
{
    public class MicroserviceOptions
    {
        /// <summary>
        /// Адрес хоста.
        /// </summary>
        public string? HostApiAddress { get; set; }
        public DatabaseConnectionOptions? DatabaseConnection { get; private set; }
    }
}
