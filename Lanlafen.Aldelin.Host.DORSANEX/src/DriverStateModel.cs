/*
 * Pairs a driver state configuration with the name of its server.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DriverStateModel
    {
        public string ServerName { get; set; }
        public DriverStateConfigurationInfo DriverStateConfigurationInfo { get; set; }
        /// <summary>
        /// Sets only the configuration; ServerName is left null for the caller.
        /// </summary>
        public DriverStateModel(DriverStateConfigurationInfo driverStateConfiguration)
        {
            DriverStateConfigurationInfo = driverStateConfiguration;
        }

        public DriverStateModel()
        {
        }
    }
}
