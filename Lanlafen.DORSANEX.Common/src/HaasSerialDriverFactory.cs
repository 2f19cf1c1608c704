/*
 * Converts HaasSerial driver settings in both directions between the XML objects and the in-memory
 * configuration info objects, using the same Get-allocates, Fill-copies pairing for drivers and
 * snapshots. When reading, connection settings come from two optional XML sections: Device, which
 * holds an IP address and port, and SerialPort, which holds local port settings whose Parity,
 * StopBits and Handshake values are stored as enum names in strings. When writing, both sections
 * are always produced, and the enums are turned back into their names. Snapshots carry a read
 * period and command-based items. The class holds no state.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class HaasSerialDriverFactory : CommonDriverFactoryBase
    {
        public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
        {
            var info = new HaasSerialDriverConfigurationInfo();
            this.Fill(info, xmlDriver);
            return info;
        }

        public void Fill(HaasSerialDriverConfigurationInfo driverConfigurationInfo, XmlDriver xmlDriver)
        {
            driverConfigurationInfo.Identifier                    = xmlDriver.DriverIdentifier;
            driverConfigurationInfo.Name                          = xmlDriver.Name;
            // The driver type is fixed to HaasSerial regardless of the XML.
            driverConfigurationInfo.Type                          = DorsanexDriverType.HaasSerial;
            driverConfigurationInfo.Snapshots                     = xmlDriver.Snapshots
                .Select(x => this.Get(x)).ToArray();

            // When Device is present, the IP address and port are copied and ConnectionType gets a
            // fixed default value.
            if (xmlDriver.Device != null)
            {
                driverConfigurationInfo.Port                      = xmlDriver.Device.Port;
                driverConfigurationInfo.IpAddress                 = xmlDriver.Device.IpAddress;
                driverConfigurationInfo.ConnectionType            = SerialConnectionType.MoxaSerial;
            }

            // This block runs second on purpose: when both sections exist, its ConnectionType
            // overwrites the default set from Device, while IpAddress and Port are kept. When
            // neither section exists, all connection fields keep whatever values the info object
            // started with.
            if (xmlDriver.SerialPort != null)
            {
                driverConfigurationInfo.ConnectionType            = xmlDriver.SerialPort.ConnectionType;
                driverConfigurationInfo.PortName                  = xmlDriver.SerialPort.PortName;
                driverConfigurationInfo.BaudRate                  = xmlDriver.SerialPort.BaudRate;
                // Parsing ignores case, so "even" and "EVEN" both give Parity.Even, and a numeric
                // string such as "2" also gives Even. An unknown name or a null string throws,
                // which aborts the whole conversion.
                driverConfigurationInfo.Parity                    = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), xmlDriver.SerialPort.Parity, true);
                driverConfigurationInfo.DataBits                  = xmlDriver.SerialPort.DataBits;
                // Accepts names such as "One", "Two" or "OnePointFive", again ignoring case.
                driverConfigurationInfo.StopBits                  = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits), xmlDriver.SerialPort.StopBits, true);
                driverConfigurationInfo.Handshake                 = (System.IO.Ports.Handshake)Enum.Parse(typeof(System.IO.Ports.Handshake), xmlDriver.SerialPort.Handshake, true);
                // This timeout belongs to the serial section of the driver; HaasSerial snapshots
                // carry only a read period.
                driverConfigurationInfo.ReadTimeout               = xmlDriver.SerialPort.ReadTimeout;
            }
        }

        SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
        {
            var snapshotConfigurationInfo = new HaasSerialSnapshotConfigurationInfo();
            this.Fill(snapshotConfigurationInfo, xmlSnapshot);
            return snapshotConfigurationInfo;
        }

        public void Fill(HaasSerialSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
        {
            snapshotConfigurationInfo.Identifier                  = xmlSnapshot.SnapshotIdentifier;
            snapshotConfigurationInfo.Name                        = xmlSnapshot.Name;
            snapshotConfigurationInfo.Group                       = xmlSnapshot.Group;
            snapshotConfigurationInfo.Type                        = DorsanexSnapshotType.HaasSerial;

            // Configuration is required because ReadPeriod and Items are read from it; a missing
            // one throws out of the driver-level Select.
            if (xmlSnapshot.Configuration == null)
                throw new InvalidOperationException();
            snapshotConfigurationInfo.ReadPeriod                  = xmlSnapshot.Configuration.ReadPeriod;
            // Items copy the serial-specific Command and Parameter fields alongside Name and
            // Converter, each into a new descriptor.
            snapshotConfigurationInfo.Items                       = xmlSnapshot.Configuration.Items.
                Select(i => new HaasSerialSnapshotItemDescriptorInfo() {
                  Name                                            = i.Name,
                  Converter                                       = i.Converter,
                  Command                                         = i.Command,
                  Parameter                                       = i.Parameter,
                }).ToArray();
        }

        public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
        {
            // A null info gives a null XmlDriver.
            if (driverConfigurationInfo == null)
                return null;

            var config = new XmlDriver();
            // The cast throws InvalidCastException for info objects of another driver type.
            this.Fill(config, (HaasSerialDriverConfigurationInfo)driverConfigurationInfo);
            return config;
        }

        void Fill(XmlDriver xmlDriver, HaasSerialDriverConfigurationInfo driverConfigurationInfo)
        {
            xmlDriver.DriverIdentifier = driverConfigurationInfo.Identifier;
            xmlDriver.Name             = driverConfigurationInfo.Name;
            xmlDriver.Type             = driverConfigurationInfo.Type;
            // Device is written even for a driver read from SerialPort-only XML. Reading that
            // output back first sets the default connection type from Device, and the SerialPort
            // section then restores the stored value.
            xmlDriver.Device           = new XmlDriverExtention()
            {
                IpAddress              = driverConfigurationInfo.IpAddress,
                Port                   = driverConfigurationInfo.Port,
            };
            xmlDriver.Snapshots        = driverConfigurationInfo.Snapshots
              .Select(s => this.Get(s)).ToArray();
            // Enum.GetName writes the exact member name, for example Parity.Even becomes "Even",
            // which the case-insensitive parse reads back. A value that is not a defined member
            // yields null.
            xmlDriver.SerialPort = new XmlSerialPort
            {
              ConnectionType           = driverConfigurationInfo.ConnectionType,
              PortName                 = driverConfigurationInfo.PortName,
              BaudRate                 = driverConfigurationInfo.BaudRate,
              Parity                   = Enum.GetName(typeof(System.IO.Ports.Parity), driverConfigurationInfo.Parity),
              DataBits                 = driverConfigurationInfo.DataBits,
              StopBits                 = Enum.GetName(typeof(System.IO.Ports.StopBits), driverConfigurationInfo.StopBits),
              Handshake                = Enum.GetName(typeof(System.IO.Ports.Handshake), driverConfigurationInfo.Handshake),
              ReadTimeout              = driverConfigurationInfo.ReadTimeout,
            };
        }

        /// <summary>
        /// Null entries stay null, which preserves array positions.
        /// </summary>
        XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
        {
            if (snapshotConfigurationInfo == null)
                return null;

            var config = new XmlSnapshot();
            this.Fill(config, (HaasSerialSnapshotConfigurationInfo)snapshotConfigurationInfo);
            return config;
        }

        void Fill(XmlSnapshot xml, HaasSerialSnapshotConfigurationInfo snapshotConfigurationInfo)
        {
            xml.SnapshotIdentifier                                = snapshotConfigurationInfo.Identifier;
            xml.Name                                              = snapshotConfigurationInfo.Name;
            xml.Group                                             = snapshotConfigurationInfo.Group;
            xml.Type                                              = snapshotConfigurationInfo.Type;
            // The target-typed new builds Configuration's declared type. No ReadTimeout is written
            // here, matching the read side, which takes none for serial snapshots.
            xml.Configuration                                     = new()
            {
                Items                                             = snapshotConfigurationInfo.Items.Cast<HaasSerialSnapshotItemDescriptorInfo>()
                  .Select(i => new XmlSnapshotItemDescriptor()
                  {
                    Name                                          = i.Name,
                    Converter                                     = i.Converter,
                    Command                                       = i.Command,
                    Parameter                                     = i.Parameter,
                  }).ToArray(),
                ReadPeriod                                        = snapshotConfigurationInfo.ReadPeriod
            };
        }
    }
}
