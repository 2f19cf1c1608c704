/*
 * Holds two grid row models, one for a driver state and one for a driver listed under a server.
 * Each builds its string Id by joining identifying values with no separator, giving every row a
 * single key. The FriendlyName of a driver state is set only by the constructor that takes a
 * device name, and stays null otherwise.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    #nullable enable
    public class DriverStateGridModel
    {
        public string Id { get; set; }

        public string DriverName { get; set; }

        public Guid DriverIdentifier { get; set; }

        public Guid DriverStateIdentifier { get; set; }

        public string StateName { get; set; }

        public string FriendlyName { get; }

        public DriverStateGridModel(string driverName, Guid driverIdentifier, string stateName, Guid driverStateIdentifier)
        {
            // Each Guid prints in its 36-character hyphenated form, so the Id is always 72
            // characters long, for example the driver Guid text followed straight by the state
            // Guid text.
            Id = driverIdentifier.ToString() + driverStateIdentifier.ToString();
            DriverName = driverName;
            DriverIdentifier = driverIdentifier;
            StateName = stateName;
            DriverStateIdentifier = driverStateIdentifier;
        }

        public DriverStateGridModel(string driverName, Guid driverIdentifier, string stateName, string deviceName, Guid driverStateIdentifier)
            : this(driverName, driverIdentifier, stateName, driverStateIdentifier)
        {
            // This runs after the chained constructor has set the other fields; for stateName
            // "Running" and deviceName "Pump1" it gives "Running (Pump1)".
            FriendlyName = $"{stateName} ({deviceName})";
        }
    }

    public class DriverWithServerModel
    {
        public string Id { get; set; }

        public long ServerId { get; set; }

        public string ServerName { get; set; }

        public string Name { get; set; }

        public Guid DriverIdentifier { get; set; }

        public string DriverType { get; set; }

        public DriverWithServerModel(string serverName, long serverId, DriverDescription driverInfo)
        {
            // Joins the server name with the driver Guid text, for example "srv1" followed by the
            // 36-character Guid, so the same driver on two servers gets two different Ids.
            Id = serverName + driverInfo.Identifier;
            ServerName = serverName;
            ServerId = serverId;
            Name = driverInfo.Name;
            DriverIdentifier = driverInfo.Identifier;
            DriverType = driverInfo.Type.ToString();
        }
    }
}
