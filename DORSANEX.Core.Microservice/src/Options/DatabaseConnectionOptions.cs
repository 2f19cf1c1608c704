/*
 * Settings holder for the database connection. Every property has a private setter, and the
 * parameterless constructor assigns none of them.
 */
using Lanlafen.DORSANEX.LicenseManagement;

namespace DORSANEX.Core.Microservice.Options
{
    public class DatabaseConnectionOptions
    {
        public string UpgradeMode { get; private set; }

        public string Provider { get; private set; }

        public string ConnectionString { get; private set; }

        /// <summary>
        /// Used when ConnectionString is empty.
        /// </summary>
        public string ConnectionUrl { get; private set; }

        public DatabaseConnectionOptions()
        {
            
        }

    }
}
