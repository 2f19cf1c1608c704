/*
 * Converts HaasMnet driver settings in both directions between the XML objects (XmlDriver,
 * XmlSnapshot) and the in-memory configuration info objects. Each public Get allocates the target
 * object and hands it to a matching Fill overload. The driver-level Fill then maps every snapshot
 * through a private Get/Fill pair, and each snapshot's items are copied field by field into new
 * descriptor objects. The class keeps no state, so calls can come in any order. The XML-writing
 * direction casts base-typed info objects to the HaasMnet subtypes, so it expects objects built
 * for this driver type.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class HaasMnetDriverFactory : CommonDriverFactoryBase
    {
        public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
        {
            var info = new HaasMnetDriverConfigurationInfo();
            // Fill is public, so a caller that already holds an info object can populate it
            // directly without going through Get.
            this.Fill(info, xmlDriver);
            return info;
        }

        public void Fill(HaasMnetDriverConfigurationInfo driverConfigurationInfo, XmlDriver xmlDriver)
        {
            driverConfigurationInfo.Identifier = xmlDriver.DriverIdentifier;
            driverConfigurationInfo.Name       = xmlDriver.Name;
            // The type is set to HaasMnet whatever xmlDriver.Type says, so the result always
            // reports this factory's driver type.
            driverConfigurationInfo.Type = Contracts.DorsanexDriverType.HaasMnet;
            // The private Get(XmlSnapshot) overload is chosen by argument type and always builds a
            // HaasMnet snapshot; Select throws if Snapshots is null.
            driverConfigurationInfo.Snapshots = xmlDriver.Snapshots.
                Select(x => this.Get(x)).ToArray();
            // Device must be present here, and its IpAddress is the only device setting this
            // driver reads.
            driverConfigurationInfo.IpAddress = xmlDriver.Device.IpAddress;
        }

        SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
        {
            var snapshotConfigurationInfo = new HaasMnetSnapshotConfigurationInfo();
            this.Fill(snapshotConfigurationInfo, xmlSnapshot);
            return snapshotConfigurationInfo;
        }

        public void Fill(HaasMnetSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
        {
            snapshotConfigurationInfo.Identifier                  = xmlSnapshot.SnapshotIdentifier;
            snapshotConfigurationInfo.Name                        = xmlSnapshot.Name;
            snapshotConfigurationInfo.Group                       = xmlSnapshot.Group;
            // As with the driver, the snapshot type is fixed rather than copied from the XML.
            snapshotConfigurationInfo.Type                        = DorsanexSnapshotType.HaasMnet;

            // ReadPeriod, ReadTimeout and Items all come from Configuration, so a snapshot without
            // it throws. Because this runs inside the Select in the driver-level Fill, the
            // exception stops the whole driver conversion.
            if (xmlSnapshot.Configuration == null)
                throw new InvalidOperationException();
            snapshotConfigurationInfo.ReadPeriod                  = xmlSnapshot.Configuration.ReadPeriod;
            snapshotConfigurationInfo.ReadTimeout                 = xmlSnapshot.Configuration.ReadTimeout;

            // Only Name, Converter and the three HaasMnet-specific fields are copied; each item
            // becomes a new descriptor object, so the info does not share items with the XML.
            snapshotConfigurationInfo.Items                       = xmlSnapshot.Configuration.Items
                .Select(i => new HaasMnetSnapshotItemDescriptorInfo() {
                  Name                                            = i.Name,
                  Converter                                       = i.Converter,
                  DataItemName                                    = i.DataItemName,
                  NumericDataItem                                 = i.NumericDataItem,
                  Variable                                        = i.Variable,
                }).ToArray();
        }

        public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
        {
            // A null info gives a null XmlDriver rather than an exception.
            if (driverConfigurationInfo == null)
                return null;

            var config = new XmlDriver();
            // The cast throws InvalidCastException when the info belongs to another driver type.
            this.Fill(config, (HaasMnetDriverConfigurationInfo)driverConfigurationInfo);
            return config;
        }

        void Fill(XmlDriver xmlDriver, HaasMnetDriverConfigurationInfo driverConfigurationInfo)
        {
            xmlDriver.DriverIdentifier = driverConfigurationInfo.Identifier;
            xmlDriver.Name             = driverConfigurationInfo.Name;
            // In this direction Type is copied from the info instead of being fixed.
            xmlDriver.Type             = driverConfigurationInfo.Type;
            xmlDriver.Snapshots        = driverConfigurationInfo.Snapshots.
                Select(s => this.Get(s)).ToArray();
            // A new Device element is always written, and it carries only the IP address.
            xmlDriver.Device           = new XmlDriverExtention() {
                IpAddress              = driverConfigurationInfo.IpAddress,
            };
        }

        XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
        {
            // Null snapshot entries map to null XML entries, so the array keeps its length and
            // positions.
            if (snapshotConfigurationInfo == null)
                return null;

            var config = new XmlSnapshot();
            this.Fill(config, (HaasMnetSnapshotConfigurationInfo)snapshotConfigurationInfo);
            return config;
        }

        void Fill(XmlSnapshot xml, HaasMnetSnapshotConfigurationInfo snapshotConfigurationInfo)
        {
            xml.SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
            xml.Name               = snapshotConfigurationInfo.Name;
            xml.Group              = snapshotConfigurationInfo.Group;
            xml.Type               = snapshotConfigurationInfo.Type;
            // Items are cast to the HaasMnet descriptor type, so an item of another type throws
            // during ToArray. ReadPeriod and ReadTimeout are written into the same Configuration
            // object they are read from, so they survive a round trip through Get(XmlSnapshot).
            xml.Configuration      = new XmlSnapshotExtention() {
                Items              = snapshotConfigurationInfo.Items.Cast<HaasMnetSnapshotItemDescriptorInfo>().
                  Select(i => new XmlSnapshotItemDescriptor() {
                    Name           = i.Name,
                    Converter      = i.Converter,
                    DataItemName   = i.DataItemName,
                    NumericDataItem = i.NumericDataItem,
                    Variable       = i.Variable,
                  }).ToArray(),
                ReadPeriod         = snapshotConfigurationInfo.ReadPeriod,
                ReadTimeout        = snapshotConfigurationInfo.ReadTimeout,
            };
        }
    }
}
