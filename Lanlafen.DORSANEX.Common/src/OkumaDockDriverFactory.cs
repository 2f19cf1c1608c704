/*
 * Converts Okuma dock driver settings between the XML driver model and the runtime configuration
 * model, in both directions. The two public Get overloads handle the driver itself and pass each
 * snapshot to a private Get overload picked by argument type, so reading and writing mirror each
 * other field for field. Only snapshots of type Okuma are accepted, and any other snapshot throws
 * NotSupportedException in either direction. Reading checks that the device and its Okuma section
 * exist, while writing always builds both sections.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    internal class OkumaDockDriverFactory : CommonDriverFactoryBase
    {
        public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
        {
            // Reading rejects a null driver with an exception, whereas the reverse Get below
            // returns null for a null configuration.
            if (xmlDriver == null)
                throw new ArgumentNullException(nameof(xmlDriver));

            if (xmlDriver.Device == null)
                throw new InvalidOperationException("Device isn't set");

            // The Okuma section is required because the machine type is read from it, just as the
            // host and port are read from Device.
            if (xmlDriver.Device.Okuma == null)
                throw new InvalidOperationException("Okuma settings isn't set");

            // Enum.Parse matches the exact, case-sensitive member name (or a numeric string), so a
            // string naming no MachineType member, or a null string, throws here;
            // Snapshots.Select(Get) binds to the private XmlSnapshot overload.
            return new OkumaDriverConfigurationInfo()
            {
                Identifier = xmlDriver.DriverIdentifier,
                Name = xmlDriver.Name,
                Type = xmlDriver.Type,
                AgentAddress = xmlDriver.Device.IpAddress,
                AgentPort = xmlDriver.Device.Port,
                MachineType = (MachineType)Enum.Parse(typeof(MachineType), xmlDriver.Device.Okuma.MachineType),
                Snapshots = xmlDriver.Snapshots.Select(Get).ToArray()
            };
        }

        private SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
        {
            // Each item string is stored as "ValueType:Url", so "int:/path/x" yields ValueType
            // "int" and Url "/path/x". A string with no colon throws IndexOutOfRangeException; the
            // split stops at the first colon, so a Url that itself contains a colon is kept whole.
            if (xmlSnapshot.Type == DorsanexSnapshotType.Okuma)
                return new OkumaSnapshotConfigurationInfo()
                {
                    Identifier = xmlSnapshot.SnapshotIdentifier,
                    Name = xmlSnapshot.Name,
                    Group = xmlSnapshot.Group,
                    Type = DorsanexSnapshotType.Okuma,
                    ReadPeriod = xmlSnapshot.Configuration.ReadPeriod,
                    ReadTimeout = xmlSnapshot.Configuration.ReadTimeout,
                    Items = xmlSnapshot.Configuration.Items.Select(i => new DockSnapshotItemDescriptorInfo()
                    {
                        Name = i.Name,
                        Url = i.Item.Split(':', 2)[1],
                        ValueType = i.Item.Split(':')[0]
                    }).Cast<SnapshotItemDescriptorInfo>().ToArray()
                };

            // Reached for every snapshot whose Type is not Okuma; the message carries the XML
            // snapshot class name, not the type value that was rejected.
            throw new NotSupportedException(xmlSnapshot.GetType().Name);
        }

        public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
        {
            if (driverConfigurationInfo == null)
                return null;

            // The hard cast throws InvalidCastException if a configuration for another driver type
            // is passed in.
            var configurationInfo = (OkumaDriverConfigurationInfo)driverConfigurationInfo;

            return new XmlDriver()
            {
                DriverIdentifier = driverConfigurationInfo.Identifier,
                Name = driverConfigurationInfo.Name,
                Type = driverConfigurationInfo.Type,
                Snapshots = driverConfigurationInfo.Snapshots.Select(Get).ToArray(),
                Device = new XmlDriverExtention()
                {
                    IpAddress = configurationInfo.AgentAddress,
                    Port = configurationInfo.AgentPort,
                    Okuma = new XmlOkumaDriverExtention()
                    {
                        MachineType = configurationInfo.MachineType.ToString()
                    }
                }
            };
        }

        /// <summary>
        /// Rebuilds the "ValueType:Url" item string, the inverse of the split in the other
        /// direction, so round trips stay stable while the ValueType contains no colon.
        /// </summary>
        private XmlSnapshot Get(SnapshotConfigurationBaseInfo configurationBaseInfo)
        {
            if (configurationBaseInfo is OkumaSnapshotConfigurationInfo snapshotConfigurationInfo)
            {
                // Items are cast back to DockSnapshotItemDescriptorInfo, so a list holding any
                // other descriptor type throws InvalidCastException when ToArray runs.
                return new XmlSnapshot()
                {
                    Name = snapshotConfigurationInfo.Name,
                    Group = snapshotConfigurationInfo.Group,
                    Type = snapshotConfigurationInfo.Type,
                    SnapshotIdentifier = snapshotConfigurationInfo.Identifier,
                    Configuration = new XmlSnapshotExtention
                    {
                        ReadPeriod = snapshotConfigurationInfo.ReadPeriod,
                        ReadTimeout = snapshotConfigurationInfo.ReadTimeout,
                        Items = snapshotConfigurationInfo.Items.Cast<DockSnapshotItemDescriptorInfo>().Select(i => new XmlSnapshotItemDescriptor()
                        {
                            Name = i.Name,
                            Item = i.ValueType + ":" + i.Url
                        }).ToArray()
                    }
                };
            }

            throw new NotSupportedException(configurationBaseInfo.GetType().Name);
        }
    }
}
