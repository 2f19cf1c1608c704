/*
 * Describes a driver on a named server, built from its configuration info. It exposes the driver's
 * type, validity and capability flags.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DriverModel
    {
        public string Name { get; set; }
        public long ServerId { get; set; }
        public string ServerName { get; set; }
        public DorsanexDriverType DorsanexDriverType { get; set; }
        public DriverConfigurationInfo DriverConfigurationInfo { get; set; }
        public string DriverType { get; set; }
        public DriverConfiguration DriverConfiguration { get; set; }
        public bool IsValid { get; set; }
        public bool SupportsCaptureScreen { get; set; }
        public bool SupportsReconfiguration { get; set; }
        public bool SupportsLocalization { get; set; }
        public bool CanBePinged { get; set; }
        /// <summary>
        /// Sets only the name, type, validity and configuration info. ServerId, DriverConfiguration
        /// and the four Supports/CanBePinged flags keep their defaults (0, null, false) until a
        /// caller sets them.
        /// </summary>
        public DriverModel(string serverName, DriverConfigurationInfo driverConfigurationInfo)
        {
            ServerName = serverName;
            Name = driverConfigurationInfo.Name;
            DorsanexDriverType = driverConfigurationInfo.Type;
            DriverConfigurationInfo = driverConfigurationInfo;
            // DriverType repeats DorsanexDriverType as a string for the web interface.
            DriverType = driverConfigurationInfo.Type.ToString();
            IsValid = driverConfigurationInfo.IsValid;
        }

        /// <summary>
        /// Parameterless form for callers that fill all properties themselves.
        /// </summary>
        public DriverModel()
        {
        }
    }
}
