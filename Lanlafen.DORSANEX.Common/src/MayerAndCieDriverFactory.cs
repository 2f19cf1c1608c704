/*
 * Converts a Mayer and Cie driver between its XML form and MayerAndCieDriverConfigurationInfo.
 * Each direction is split into a Get that creates the target object and a Fill that copies fields
 * into it. The public Fill overloads let callers fill an existing configuration object from XML.
 * Reading sets the MayerAndCie driver and snapshot types, while writing copies Type from the
 * configuration. Only driver identity, IP address, port, snapshot identity and group, read period
 * and item names go across, and the XML device block gets no vendor-specific extension.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class MayerAndCieDriverFactory : CommonDriverFactoryBase
    {
        public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
        {
            var driverConfigurationInfo = new MayerAndCieDriverConfigurationInfo();
            Fill(driverConfigurationInfo, xmlDriver);
            return driverConfigurationInfo;
        }

        /// <summary>
        /// This overwrites every mapped field of the target, and its snapshots are rebuilt as new
        /// objects rather than merged with existing ones. xmlDriver.Snapshots and Device must be
        /// non-null.
        /// </summary>
        public void Fill(MayerAndCieDriverConfigurationInfo mayerAndCieConfigurationInfo, XmlDriver xmlDriver)
        {
            mayerAndCieConfigurationInfo.Identifier = xmlDriver.DriverIdentifier;
            mayerAndCieConfigurationInfo.Name = xmlDriver.Name;
            mayerAndCieConfigurationInfo.Type = DorsanexDriverType.MayerAndCie;
            mayerAndCieConfigurationInfo.Snapshots = xmlDriver.Snapshots.Select(x => Get(x)).ToArray();
            mayerAndCieConfigurationInfo.IpAddress = xmlDriver.Device.IpAddress;
            mayerAndCieConfigurationInfo.Port = xmlDriver.Device.Port;
        }

        private SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
        {
            var snapshotFactory = new MayerAndCieSnapshotConfigurationInfo();
            Fill(snapshotFactory, xmlSnapshot);
            return snapshotFactory;
        }

        /// <summary>
        /// Identity, group and type are written before Configuration is checked. A snapshot without
        /// Configuration therefore throws InvalidOperationException after the object passed in has
        /// already been partly changed.
        /// </summary>
        public void Fill(MayerAndCieSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
        {
            snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
            snapshotConfigurationInfo.Name = xmlSnapshot.Name;
            snapshotConfigurationInfo.Group = xmlSnapshot.Group;
            snapshotConfigurationInfo.Type = DorsanexSnapshotType.MayerAndCie;
            if (xmlSnapshot.Configuration == null)
                throw new InvalidOperationException();

            snapshotConfigurationInfo.ReadPeriod = xmlSnapshot.Configuration.ReadPeriod;
            // Items keep only the name; no other field of the XML item is read.
            snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items.Select(i => new MayerAndCieSnapshotItemDescriptorInfo
            {
                Name = i.Name
            }).ToArray();
        }

        public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
        {
            if (driverConfigurationInfo == null)
                return null;

            var xmlDriver = new XmlDriver();
            // This is a direct cast, so a configuration of another driver type throws
            // InvalidCastException.
            Fill(xmlDriver, (MayerAndCieDriverConfigurationInfo)driverConfigurationInfo);
            return xmlDriver;
        }

        private void Fill(XmlDriver xmlDriver, MayerAndCieDriverConfigurationInfo driverConfigurationInfo)
        {
            xmlDriver.DriverIdentifier = driverConfigurationInfo.Identifier;
            xmlDriver.Name = driverConfigurationInfo.Name;
            xmlDriver.Type = driverConfigurationInfo.Type;
            // Each snapshot goes through the private overload below, which keeps null entries as
            // null.
            xmlDriver.Snapshots = driverConfigurationInfo.Snapshots.Select(s => Get(s)).ToArray();
            xmlDriver.Device = new XmlDriverExtention
            {
                IpAddress = driverConfigurationInfo.IpAddress,
                Port = driverConfigurationInfo.Port
            };
        }

        private XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
        {
            if (snapshotConfigurationInfo == null)
                return null;

            var xml = new XmlSnapshot();
            // Because of this cast, a snapshot of another type throws InvalidCastException before
            // any field of xml is written.
            Fill(xml, (MayerAndCieSnapshotConfigurationInfo)snapshotConfigurationInfo);
            return xml;
        }

        private void Fill(XmlSnapshot xml, MayerAndCieSnapshotConfigurationInfo snapshotConfigurationInfo)
        {
            xml.SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
            xml.Name = snapshotConfigurationInfo.Name;
            xml.Group = snapshotConfigurationInfo.Group;
            xml.Type = snapshotConfigurationInfo.Type;

            // Items are written with only a name, so Converter and Item stay at their defaults.
            // Reading the result back gives the same names and read period.
            xml.Configuration = new XmlSnapshotExtention
            {
                Items = snapshotConfigurationInfo.Items.Select(i => new XmlSnapshotItemDescriptor
                {
                    Name = i.Name
                }).ToArray(),
                ReadPeriod = snapshotConfigurationInfo.ReadPeriod
            };
        }
    }
}
