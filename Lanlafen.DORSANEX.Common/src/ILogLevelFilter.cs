using System;
using DORSANEX.Core.Logging;
using LogLevel = Lanlafen.DORSANEX.Contracts.LogLevel;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Allows to filter log messages based on their level, source and driver selection.
/// As it is a core part of the logging, it DOES NOT implement any ILoggerProvider interface, so it does not survive the deadlock loop
/// </summary>
public interface ILogLevelFilter
{
    /// <summary>
    /// Driver and transport levels are kept per Guid, apart from the single server level.
    /// </summary>
    LogLevel GetDriverLogLevel(Guid driverIdentifier);
    LogLevel GetServerLogLevel();
    LogLevel GetTransportLogLevel(Guid transportIdentifier);

    /// <summary>
    /// Decides, for a given level and scope, whether a message is written at all.
    /// </summary>
    bool IsEnabled(LogLevel logLevel, LogScope scope);

    /// <summary>
    /// Removes the definition that driver has for the particular log level
    /// </summary>
    void RemoveDriver(Guid driverIdentifier);

    /// <summary>
    /// Overrides the level for one driver until RemoveDriver clears it.
    /// </summary>
    void SetDriverLogLevel(Guid driverIdentifier, LogLevel level);

    /// <summary>
    /// Sets the server log level. I.e. it also sets the Console Compiler Contract instance loglevel
    /// </summary>
    void SetServerLogLevel(LogLevel level);

    /// <summary>
    /// Same per-Guid rule as for drivers, applied to transports.
    /// </summary>
    void SetTransportLogLevel(Guid transportIdentifier, LogLevel level);
}
