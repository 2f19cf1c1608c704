/*
 * Maps an iTNC driver definition between its XML form and HeidenhainITNCDriverConfigurationInfo.
 * Along the way it supplies defaults for an Unknown CNC type, a blank PLC password and an
 * unparseable port. Snapshots are converted in both directions by the Get overloads of
 * HeidenhainDriverFactoryBase.
 */
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

public class HeidenhainITNCDriverFactory : HeidenhainDriverFactoryBase
{
    public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
    {
        var driverConfigurationInfo = new HeidenhainITNCDriverConfigurationInfo();
        driverConfigurationInfo.Identifier = xmlDriver.DriverIdentifier;
        driverConfigurationInfo.Name = xmlDriver.Name;
        driverConfigurationInfo.Type = DorsanexDriverType.HeidenhainITNC;
        // An Unknown CNC type is replaced with TNC6xx_NCK, so a configuration read here never
        // holds Unknown.
        driverConfigurationInfo.CncType = xmlDriver.Device.Heidenhain.CncType == HeidenhainCncType.Unknown
            ? HeidenhainCncType.TNC6xx_NCK
            : xmlDriver.Device.Heidenhain.CncType;
        driverConfigurationInfo.Host = xmlDriver.Device.IpAddress;
        // The method group Get resolves to the base XmlSnapshot overload, so unsupported snapshot
        // types become null elements.
        driverConfigurationInfo.Snapshots = xmlDriver.Snapshots.Select(Get).ToArray();
        // The numeric XML port is stored as text, and the reverse mapping parses it back.
        driverConfigurationInfo.Port = xmlDriver.Device.Port.ToString();
        // Null, empty or whitespace-only passwords fall back to a fixed default. After a round
        // trip, the XML therefore always holds a non-blank password.
        driverConfigurationInfo.PlcPassword = string.IsNullOrWhiteSpace(xmlDriver.Device.Heidenhain.PlcPassword) ? "807667" : xmlDriver.Device.Heidenhain.PlcPassword;
        driverConfigurationInfo.DefaultProgramsFolder = xmlDriver.Device.Heidenhain.DefaultProgramsFolder;
        // A null location list stays null rather than becoming empty.
        driverConfigurationInfo.SnapshotLocations = xmlDriver.Device.Heidenhain.SnapshotLocations?.Select(s=> new HeidenhainSnapshotLocationInfo()
        {
            Name = s.Name,
            Class = s.DeviceClass,
            Number = s.Number,
            Value = s.Value
        }).ToList();

        return driverConfigurationInfo;
    }

    public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
    {
        if (driverConfigurationInfo == null) return null;
        // Throws InvalidCastException if it is given a configuration of another driver class.
        var cncDriverConfigurationInfo = (HeidenhainITNCDriverConfigurationInfo)driverConfigurationInfo;
        var xmlDriver = new XmlDriver
        {
            DriverIdentifier = driverConfigurationInfo.Identifier,
            Name = driverConfigurationInfo.Name,
            Type = driverConfigurationInfo.Type,
            Snapshots = driverConfigurationInfo.Snapshots.Select(Get).ToArray()
        };

        xmlDriver.Device = new XmlDriverExtention
        {
            IpAddress = cncDriverConfigurationInfo.Host,
            Port = ushort.TryParse(cncDriverConfigurationInfo.Port, out ushort port) ? port : (ushort)19000
        };
        xmlDriver.Device.Heidenhain = new XmlHeidenhainDriverExtention
        {
            DefaultProgramsFolder = cncDriverConfigurationInfo.DefaultProgramsFolder,
            PlcPassword = cncDriverConfigurationInfo.PlcPassword,
            CncType = cncDriverConfigurationInfo.CncType ?? HeidenhainCncType.TNC6xx_NCK,
            SnapshotLocations = cncDriverConfigurationInfo.SnapshotLocations?.Select(s => new XmlHeidenhainSnapshotLocation
            {
                Name = s.Name,
                DeviceClass = s.Class,
                Number = s.Number,
                Value = s.Value
            }).ToArray(),
        };

        return xmlDriver;
    }
}
