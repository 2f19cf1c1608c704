/*
 * Pairs a driver's identifier with its name.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class SignalDriverInfo
{
    public Guid DriverIdentifier { get; set; }
    public string Name { get; set; }

    public SignalDriverInfo(Guid driverIdentifier, string name)
    {
        DriverIdentifier = driverIdentifier;
        Name = name;
    }
}
