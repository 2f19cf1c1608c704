/*
 * Journal entry for one driver state of a module or equipment. Its identifier joins the owner id
 * and the state GUID with no separator, and it keeps the server name together with the driver and
 * state GUIDs.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LogTreeViewModel : BaseEnterpriseTreeViewModel
{
    public string ServerName { get; set; }

    public Guid DriverIdentifier { get; set; }

    public Guid DriverStateIdentifier { get; set; }

    public long OwnerId { get; set; }

    // Constructors
    public LogTreeViewModel(long ownerId, string serverName, string name, DriverStateConfigurationInfo driverStateConfigurationInfo)
        : base($"{ownerId}{driverStateConfigurationInfo.Identifier}", name, ElementTypesOfEnterprise.Log)
    {
        ServerName = serverName;
        DriverIdentifier = driverStateConfigurationInfo.DriverIdentifier;
        DriverStateIdentifier = driverStateConfigurationInfo.Identifier;
        OwnerId = ownerId;
    }
}
