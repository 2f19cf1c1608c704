using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager;

/// <summary>
/// Holds a driver's state related data.
/// </summary>
public interface IServerStateEventInfo : ILighweightEventInfo
{
    /// <summary>
    /// Gets a unique driver state identifier.
    /// </summary>
    /// <value>
    /// Unique driver state identifier.
    /// </value>
    Guid DriverStateIdentifier { get; }

    /// <summary>
    /// Gets the driver's state name.
    /// </summary>
    /// <value>
    /// The driver's state name.
    /// </value>
    string StateName { get; }

    /// <summary>
    /// Gets the driver's state index.
    /// </summary>
    /// <value>
    /// The driver's state index.
    /// </value>
    int Number { get; }

    /// <summary>
    /// Gets the driver's class.
    /// </summary>
    /// <value>
    /// The driver's class.
    /// </value>
    DriverDeviceClass Class { get; }
}
