/*
 * Holds logging settings as plain data with no behaviour: a console threshold plus named lists of
 * logger elements, grouped as common, OPC UA, all drivers, all transports, and per-driver and
 * per-transport lists keyed by a Guid. Every list property starts as an empty list rather than
 * null, so a fresh instance can be read without null checks.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class LoggingConfiguration
    {
        public LogLevel ConsoleThreshold { get; set; }
        public List<LoggingConfigurationElement> Common { get; set; } = new List<LoggingConfigurationElement>();
        public List<LoggingConfigurationElement> OpcUa { get; set; } = new List<LoggingConfigurationElement>();
        public List<LoggingConfigurationElement> AllDrivers { get; set; } = new List<LoggingConfigurationElement>();
		/// <summary>
		/// Per-driver entries sit beside AllDrivers; nothing here merges the two or rejects two
		/// entries with the same Identifier.
		/// </summary>
		public List<DriverLoggingConfigurationElement> Drivers { get; set; } = new List<DriverLoggingConfigurationElement>();
        public List<LoggingConfigurationElement> AllTransports { get; set; } = new List<LoggingConfigurationElement>();
        public List<TransportLoggingConfigurationElement> Transports { get; set; } = new List<TransportLoggingConfigurationElement>();
    }

	/// <summary>
	/// Binds one driver, identified by Guid, to its own list of logger elements.
	/// </summary>
	public class DriverLoggingConfigurationElement
	{
		public Guid Identifier { get; set; }
		public List<LoggingConfigurationElement> Loggers { get; set; } = new List<LoggingConfigurationElement>();
	}

    public class TransportLoggingConfigurationElement
    {
        public Guid Identifier { get; set; }
        public List<LoggingConfigurationElement> Loggers { get; set; } = new List<LoggingConfigurationElement>();
    }

    /// <summary>
    /// One logger's settings: a name, a LogLevel threshold, and file-size, file-count and day
    /// limits as plain numbers, with no range checks applied here.
    /// </summary>
    public class LoggingConfigurationElement
    {
        public string Name { get; set; }
        public LogLevel Threshold { get; set; }
        public long    MaxFileSize { get; set; }
        public int     FileCount { get; set; }
        public int     MaxDays { get; set; }
    }
}
