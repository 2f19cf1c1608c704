/*
 * Maps a Heidenhain NCK driver definition between XML and HeidenhainNCKDriverConfigurationInfo,
 * including the master and PLC passwords, the RPC and TCP ports and the snapshot locations.
 * Reading supplies defaults for zero ports and a missing PLC password. Writing parses the port
 * strings back to numbers. Snapshot conversion is delegated to HeidenhainDriverFactoryBase.
 */
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

public class HeidenhainNCKDriverFactory : HeidenhainDriverFactoryBase
{
    public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
    {
        var driverConfigurationInfo = new HeidenhainNCKDriverConfigurationInfo();
        driverConfigurationInfo.Identifier = xmlDriver.DriverIdentifier;
        driverConfigurationInfo.Name = xmlDriver.Name;
        driverConfigurationInfo.Type = DorsanexDriverType.HeidenhainNCK;
        driverConfigurationInfo.MasterPassword = xmlDriver.Device.Heidenhain.MasterPassword;
        // Unlike the iTNC factory, this copies the CNC type as is, including Unknown.
        driverConfigurationInfo.CncType = xmlDriver.Device.Heidenhain.CncType;
        driverConfigurationInfo.Host = xmlDriver.Device.IpAddress;
        driverConfigurationInfo.DefaultProgramsFolder = xmlDriver.Device.Heidenhain.DefaultProgramsFolder;
        driverConfigurationInfo.SnapshotLocations = xmlDriver.Device.Heidenhain.SnapshotLocations?.Select(s=> new HeidenhainSnapshotLocationInfo()
        {
            Name = s.Name,
            Class = s.DeviceClass,
            Number = s.Number,
            Value = s.Value
        }).ToList();
        // Unsupported snapshot types map to null elements.
        driverConfigurationInfo.Snapshots = xmlDriver.Snapshots.Select(Get).ToArray();
        // Takes the first non-null of three sources: the explicit PlcPassword, then the Password
        // of the first Passwords entry whose AccessMode is exactly "PLC", then a fixed default.
        // For example, with PlcPassword null and a "PLC" entry present, that entry's password is
        // used. An empty string counts as non-null, so it is kept rather than replaced.
        driverConfigurationInfo.PlcPassword = xmlDriver.Device.Heidenhain.PlcPassword ?? xmlDriver.Device.Heidenhain.Passwords?.FirstOrDefault(x => x.AccessMode == "PLC")?.Password ?? "807667";
        // A zero RPC or TCP port is treated as unset and replaced with a fixed default. So a zero
        // never survives a round trip: it comes back as the default number.
        driverConfigurationInfo.RpcPort = xmlDriver.Device.Heidenhain.RpcPort != 0 ? xmlDriver.Device.Heidenhain.RpcPort.ToString() : "19003";
        driverConfigurationInfo.TcpPort = xmlDriver.Device.Port != 0 ? xmlDriver.Device.Port.ToString() : "19000";
        
        return driverConfigurationInfo;
    }

    public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
    {
        if (driverConfigurationInfo == null) return null;
        // Throws InvalidCastException for any other configuration class.
        var cncDriverConfigurationInfo = (HeidenhainNCKDriverConfigurationInfo)driverConfigurationInfo;
        var xmlDriver = new XmlDriver
        {
            DriverIdentifier = driverConfigurationInfo.Identifier,
            Name = driverConfigurationInfo.Name,
            Type = driverConfigurationInfo.Type,
            Snapshots = driverConfigurationInfo.Snapshots.Select(Get).ToArray()
        };
        var xmlHeidenhainDriverExtention = new XmlHeidenhainDriverExtention
        {
            CncType = cncDriverConfigurationInfo.CncType,
            MasterPassword = cncDriverConfigurationInfo.MasterPassword,
            DefaultProgramsFolder = cncDriverConfigurationInfo.DefaultProgramsFolder,
            SnapshotLocations = cncDriverConfigurationInfo.SnapshotLocations?.Select(s=> new XmlHeidenhainSnapshotLocation
            {
                Name = s.Name,
                DeviceClass = s.Class,
                Number = s.Number,
                Value = s.Value
            }).ToArray(),
            PlcPassword = cncDriverConfigurationInfo.PlcPassword,
            RpcPort = ushort.Parse(cncDriverConfigurationInfo.RpcPort)
        };
        xmlDriver.Device = new XmlDriverExtention
        {
            Port = ushort.Parse(cncDriverConfigurationInfo.TcpPort),
            IpAddress = cncDriverConfigurationInfo.Host,
            Heidenhain = xmlHeidenhainDriverExtention
        };

        return xmlDriver;
    }
}
