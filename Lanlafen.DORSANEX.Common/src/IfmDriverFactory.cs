/*
 * Converts an Ifm driver between the XML model (XmlDriver, XmlSnapshot) and the runtime
 * configuration objects, in both directions. Each public Get overload maps the driver and hands
 * each snapshot to the private Get overload for that snapshot type, which overload resolution
 * picks from the argument type. Reading sets the driver and snapshot Type to Ifm, while writing
 * copies Type from the configuration object. Host, port, sensors, read period, read timeout and
 * item names go across in both directions.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class IfmDriverFactory : CommonDriverFactoryBase
    {
        public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
        {
            // The code expects xmlDriver, its Device, Device.Ifm and Snapshots all to be present;
            // a null in any of them ends in an exception, not a partial result.
            var ifmDriverConfigurationInfo = new IfmDriverConfigurationInfo();
            ifmDriverConfigurationInfo.Identifier = xmlDriver.DriverIdentifier;
            ifmDriverConfigurationInfo.Name = xmlDriver.Name;
            ifmDriverConfigurationInfo.Type = DorsanexDriverType.Ifm;
            // The method group Get binds to the private XmlSnapshot overload, so snapshots are
            // converted in list order, and an empty list yields an empty array.
            ifmDriverConfigurationInfo.Snapshots = xmlDriver.Snapshots.Select(Get).ToArray();
            ifmDriverConfigurationInfo.Host = xmlDriver.Device.IpAddress;
            ifmDriverConfigurationInfo.Port = xmlDriver.Device.Port;
            ifmDriverConfigurationInfo.Sensors = xmlDriver.Device.Ifm.Sensors;
            return ifmDriverConfigurationInfo;
        }

        private static SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
        {
            // A snapshot without its Configuration element has no read period, timeout or items to
            // give, so conversion stops with an exception that has no message.
            if (xmlSnapshot.Configuration == null)
                throw new InvalidOperationException();

            var snapshotConfigurationInfo = new IfmSnapshotConfigurationInfo();
            snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
            snapshotConfigurationInfo.Name = xmlSnapshot.Name;
            snapshotConfigurationInfo.Group = xmlSnapshot.Group;
            snapshotConfigurationInfo.Type = DorsanexSnapshotType.Ifm;
            snapshotConfigurationInfo.ReadPeriod = xmlSnapshot.Configuration.ReadPeriod;
            snapshotConfigurationInfo.ReadTimeout = xmlSnapshot.Configuration.ReadTimeout;
            // Only the item name is read, so any converter or address in the XML item is dropped.
            snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items.Select(i => new SnapshotItemDescriptorInfo
            {
                Name = i.Name
            }).ToArray();
            return snapshotConfigurationInfo;
        }

        public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
        {
            if (driverConfigurationInfo == null)
                return null;

            // This is a direct cast, so a configuration of another driver type throws
            // InvalidCastException instead of giving null.
            var ifmDriverConfigurationInfo = (IfmDriverConfigurationInfo)driverConfigurationInfo;
            // Snapshots go through the private SnapshotConfigurationBaseInfo overload, so a null
            // entry in the list becomes a null XmlSnapshot rather than an error.
            var xmlDriver = new XmlDriver
            {
                DriverIdentifier = ifmDriverConfigurationInfo.Identifier,
                Name = ifmDriverConfigurationInfo.Name,
                Type = ifmDriverConfigurationInfo.Type,
                Snapshots = ifmDriverConfigurationInfo.Snapshots.Select(Get).ToArray(),
                Device = new XmlDriverExtention
                {
                    IpAddress = ifmDriverConfigurationInfo.Host,
                    Port = ifmDriverConfigurationInfo.Port,
                    Ifm = new XmlIfmDriverExtension
                    {
                        Sensors = ifmDriverConfigurationInfo.Sensors
                    }
                }
            };

            return xmlDriver;
        }

        private static XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
        {
            if (snapshotConfigurationInfo == null)
                return null;

            // This cast throws InvalidCastException if a snapshot in the list is not an
            // IfmSnapshotConfigurationInfo.
            var ifmSnapshotConfigurationInfo = ((IfmSnapshotConfigurationInfo)snapshotConfigurationInfo);
            // Every item is written with Converter set to NotDefined because the configuration
            // holds only names. Reading the result back gives the same names, period and timeout.
            var xml = new XmlSnapshot
            {
                SnapshotIdentifier = ifmSnapshotConfigurationInfo.Identifier,
                Name = ifmSnapshotConfigurationInfo.Name,
                Group = ifmSnapshotConfigurationInfo.Group,
                Type = ifmSnapshotConfigurationInfo.Type,
                Configuration = new XmlSnapshotExtention
                {
                    Items = ifmSnapshotConfigurationInfo.Items.Select(i => new XmlSnapshotItemDescriptor
                    {
                        Name = i.Name,
                        Converter = SnapshotItemConverterType.NotDefined
                    }).ToArray(),
                    ReadPeriod = ifmSnapshotConfigurationInfo.ReadPeriod,
                    ReadTimeout = ifmSnapshotConfigurationInfo.ReadTimeout
                }
            };

            return xml;
        }
    }
}
