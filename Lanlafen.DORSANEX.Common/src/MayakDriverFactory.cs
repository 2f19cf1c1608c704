/*
 * Maps a Mayak driver between its XML form and MayakDriverConfigurationInfo in both directions. In
 * the XML, the driver settings are split between the shared Device block (IP address and port) and
 * the Device.Mayak block (login, password, timeout, config location, invite name, prompt symbol,
 * Dorsanex IP address). The Get overloads copy these field by field. Snapshots are converted one
 * at a time by the single-snapshot overloads, and each item address is stored in the XML Item
 * field. Reading sets the Mayak driver and snapshot types, while writing copies Type from the
 * configuration.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class MayakDriverFactory : CommonDriverFactoryBase
    {
        public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
        {
            // Device and Device.Mayak must both be present; if either block is missing, the first
            // access to it throws NullReferenceException.
            var mayakDriverConfigurationInfo = new MayakDriverConfigurationInfo();
            mayakDriverConfigurationInfo.Identifier = xmlDriver.DriverIdentifier;
            mayakDriverConfigurationInfo.Name = xmlDriver.Name;
            mayakDriverConfigurationInfo.Type = DorsanexDriverType.Mayak;

            mayakDriverConfigurationInfo.DorsanexIpAddress = xmlDriver.Device.Mayak.DorsanexIpAddress;
            // The shared Device.Port is read as the UDP port, and the reverse conversion writes
            // UdpPort back into the same field.
            mayakDriverConfigurationInfo.UdpPort = xmlDriver.Device.Port;
            mayakDriverConfigurationInfo.Timeout = xmlDriver.Device.Mayak.Timeout;
            mayakDriverConfigurationInfo.IpAddress = xmlDriver.Device.IpAddress;
            mayakDriverConfigurationInfo.Login = xmlDriver.Device.Mayak.Login;
            mayakDriverConfigurationInfo.Password = xmlDriver.Device.Mayak.Password;
            mayakDriverConfigurationInfo.ConfigLocation = xmlDriver.Device.Mayak.ConfigLocation;
            mayakDriverConfigurationInfo.InviteName = xmlDriver.Device.Mayak.InviteName;
            mayakDriverConfigurationInfo.PromtSymbol = xmlDriver.Device.Mayak.PromtSymbol;

            // Calling Get(x) with an XmlSnapshot argument resolves to the protected snapshot
            // overload below.
            mayakDriverConfigurationInfo.Snapshots = xmlDriver.Snapshots.Select(x => Get(x)).ToArray();
            return mayakDriverConfigurationInfo;
        }

        /// <summary>
        /// Nothing checks for a missing Configuration, so one shows up as NullReferenceException.
        /// ReadPeriod is the only timing value taken from the XML snapshot.
        /// </summary>
        protected SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
        {
            var snapshotConfigurationInfo = new MayakSnapshotConfigurationInfo();
            snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
            snapshotConfigurationInfo.Name = xmlSnapshot.Name;
            snapshotConfigurationInfo.Group = xmlSnapshot.Group;
            snapshotConfigurationInfo.Type = DorsanexSnapshotType.Mayak;

            snapshotConfigurationInfo.ReadPeriod = xmlSnapshot.Configuration.ReadPeriod;
            // Each XML item becomes a MayakSnapshotItemDescriptorInfo whose Address is the item's
            // Item value. The Cast only widens the element type so the array fits the base Items
            // property.
            snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items.Select(x =>
                new MayakSnapshotItemDescriptorInfo
                {
                    Name = x.Name,
                    Address = x.Item
                }).Cast<SnapshotItemDescriptorInfo>().ToArray();
            return snapshotConfigurationInfo;
        }

        public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
        {
            if (driverConfigurationInfo == null)
                return null;

            // This is a direct cast, so a configuration of another driver type throws
            // InvalidCastException.
            var mayakDriverConfigurationInfo = (MayakDriverConfigurationInfo)driverConfigurationInfo;
            // Identity and snapshots are read through the base-typed parameter and device settings
            // through the cast reference; both refer to the same object.
            var xmlDriver = new XmlDriver()
            {
                DriverIdentifier = driverConfigurationInfo.Identifier,
                Name = driverConfigurationInfo.Name,
                Type = driverConfigurationInfo.Type,
                Snapshots = driverConfigurationInfo.Snapshots.Select(s => Get(s)).ToArray()
            };
            var mayakDeviceConfiguration = new XmlMayakDriverExtention
            {
                DorsanexIpAddress = mayakDriverConfigurationInfo.DorsanexIpAddress,
                Timeout = mayakDriverConfigurationInfo.Timeout,
                Login = mayakDriverConfigurationInfo.Login,
                Password = mayakDriverConfigurationInfo.Password,
                ConfigLocation = mayakDriverConfigurationInfo.ConfigLocation,
                InviteName = mayakDriverConfigurationInfo.InviteName,
                PromtSymbol = mayakDriverConfigurationInfo.PromtSymbol
            };

            // Device is assigned after construction so that the Mayak extension built above can be
            // nested inside it.
            xmlDriver.Device = new XmlDriverExtention
            {
                IpAddress = mayakDriverConfigurationInfo.IpAddress,
                Port = mayakDriverConfigurationInfo.UdpPort,
                Mayak = mayakDeviceConfiguration
            };
            return xmlDriver;
        }

        private XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
        {
            // Null entries in the configuration's snapshot list stay null in the XML array.
            if (snapshotConfigurationInfo == null)
                return null;

            var xml = new XmlSnapshot();
            Fill(xml, snapshotConfigurationInfo);
            return xml;
        }

        /// <summary>
        /// Common snapshot fields are filled before the cast. If the snapshot is not a
        /// MayakSnapshotConfigurationInfo, the cast throws after those fields are set, and the
        /// exception leaves Get, so the partly filled object is never returned.
        /// </summary>
        private void Fill(XmlSnapshot xml, SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
        {
            xml.SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
            xml.Name = snapshotConfigurationInfo.Name;
            xml.Group = snapshotConfigurationInfo.Group;
            xml.Type = snapshotConfigurationInfo.Type;

            var snapshotMayakConfigurationInfo = (MayakSnapshotConfigurationInfo)snapshotConfigurationInfo;
            // Items are cast to MayakSnapshotItemDescriptorInfo lazily, so an item of another
            // descriptor type throws InvalidCastException when ToArray reaches it. Converter is
            // left at its default for the items written.
            xml.Configuration = new XmlSnapshotExtention
            {
                ReadPeriod = snapshotMayakConfigurationInfo.ReadPeriod,
                Items = snapshotMayakConfigurationInfo.Items.Cast<MayakSnapshotItemDescriptorInfo>().Select(i => new XmlSnapshotItemDescriptor
                {
                    Name = i.Name,
                    Item = i.Address
                }).ToArray()
            };
        }
    }
}
