/*
 * Event data for a configuration change: the kind of change, plus a driver id and a working
 * directory that only some kinds fill in.
 */
using System;

namespace Lanlafen.DORSANEX.Common;

public enum ConfigurationChangedType
{
    DriverRemove,
    DriverAdd,
    DriverChange,
    DriverEnable,
    GlobalChange,
    StopSaving,
    StartSaving,
}

public class ConfigurationChangedEventArgs : EventArgs
{
    public ConfigurationChangedType ChangeType { get; private set; }

    public Guid DriverId { get; private set; }

    public string WorkingDir
    {
        get;
        private set;
    }

    public ConfigurationChangedEventArgs(ConfigurationChangedType changeType, Guid driverId, string workingDir)
    {
        ChangeType = changeType;
        DriverId = driverId;
        WorkingDir = workingDir;
    }

    /// <summary>
    /// Used for changes tied to no driver, such as a global change; the id becomes Guid.Empty and
    /// the directory an empty string.
    /// </summary>
    public ConfigurationChangedEventArgs(ConfigurationChangedType changeType)
        : this(changeType, Guid.Empty, string.Empty)
    {
    }
}
