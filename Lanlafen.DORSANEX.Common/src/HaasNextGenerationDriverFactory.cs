/*
 * Converts one controller connection kind's driver settings between the XML form and runtime
 * objects in both directions, with no state kept between calls. Loading builds the driver and
 * sends each XML snapshot through the private snapshot Get. Saving walks the runtime snapshots
 * through the reverse Get and rebuilds the Device block from IpAddress and Port. On load, both
 * Type fields are forced to the NextGeneration kinds; on save they are copied as they are.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    /// <summary>
    /// Same mapping as the other factories, written with object initializers instead of Fill
    /// methods; no public Fill exists to reuse.
    /// </summary>
    public class HaasNextGenerationDriverFactory : CommonDriverFactoryBase
    {
        /// <summary>
        /// Device must be present, since both IpAddress and Port come from it; a missing Device
        /// throws NullReferenceException.
        /// </summary>
        public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
        {
            // A null Snapshots array throws here. Snapshot order and count carry over one to one,
            // because each XML snapshot maps to exactly one runtime snapshot.
            var info = new HaasNextGenerationDriverConfigurationInfo {
              Identifier                 = xmlDriver.DriverIdentifier,
              Name                       = xmlDriver.Name,
              Type                       = Contracts.DorsanexDriverType.HaasNextGeneration,
              Snapshots                  = xmlDriver.Snapshots.
                Select(x => this.Get(x)).
                  ToArray(),
              IpAddress                  = xmlDriver.Device.IpAddress,
              Port                       = xmlDriver.Device.Port,
            };
            return info;
        }

        /// <summary>
        /// Only ReadPeriod is read here; any ReadTimeout in the XML is ignored.
        /// </summary>
        SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
        {
            // This check runs before any object is built, so a snapshot with no Configuration
            // block stops the whole driver load instead of giving a partial snapshot.
            if (xmlSnapshot.Configuration == null)
                throw new InvalidOperationException();

            // The Cast to the base descriptor type makes ToArray build a base-typed array instead
            // of one typed to the derived descriptor. Items keep their XML order. Each item copies
            // only Name, Converter, Command and Parameter.
            return new HaasNextGenerationSnapshotConfigurationInfo {
              Identifier                 = xmlSnapshot.SnapshotIdentifier,
              Name                       = xmlSnapshot.Name,
              Group                      = xmlSnapshot.Group,
              Type                       = Contracts.DorsanexSnapshotType.HaasNextGeneration,
              ReadPeriod                 = xmlSnapshot.Configuration.ReadPeriod,
              Items                      = xmlSnapshot.Configuration.Items.
                Select(i => new HaasNextGenerationSnapshotItemDescriptorInfo {
                  Name                   = i.Name,
                  Converter              = i.Converter,
                  Command                = i.Command,
                  Parameter              = i.Parameter,
                }).
                  Cast<SnapshotItemDescriptorInfo>().
                    ToArray(),
            };
        }

        /// <summary>
        /// Unlike the Mnet and serial factories, a wrong configuration type gives null here instead
        /// of throwing.
        /// </summary>
        public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
        {
            // A null argument also fails this type test, so null input gives null, just as a
            // configuration of another kind does.
            if (driverConfigurationInfo is HaasNextGenerationDriverConfigurationInfo haasGwDriverConfigurationInfo)
                return new XmlDriver {
                    DriverIdentifier   = haasGwDriverConfigurationInfo.Identifier,
                    Name               = haasGwDriverConfigurationInfo.Name,
                    Type               = haasGwDriverConfigurationInfo.Type,
                    Snapshots          = haasGwDriverConfigurationInfo.Snapshots.
                        Select(s => this.Get(s)).ToArray(),
                    Device             = new XmlDriverExtention {
                      IpAddress        = haasGwDriverConfigurationInfo.IpAddress,
                      Port             = haasGwDriverConfigurationInfo.Port,
                    }
                };
            // Callers must expect null both for null input and for a configuration of the wrong
            // kind.
            return null;
        }

        /// <summary>
        /// Only ReadPeriod and the items are written into Configuration, so no ReadTimeout reaches
        /// the XML. The snapshot type is checked with a test, but items are not: an item descriptor
        /// of another kind throws InvalidCastException in the Cast below.
        /// </summary>
        XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
        {
            // A snapshot of another kind becomes a null entry in the XML snapshot array, not an
            // exception.
            if (snapshotConfigurationInfo is HaasNextGenerationSnapshotConfigurationInfo haasGwSnapshotConfigurationInfo)
                return new XmlSnapshot {
                    SnapshotIdentifier = haasGwSnapshotConfigurationInfo.Identifier,
                    Name               = haasGwSnapshotConfigurationInfo.Name,
                    Group              = haasGwSnapshotConfigurationInfo.Group,
                    Type               = haasGwSnapshotConfigurationInfo.Type,
                    Configuration      = new XmlSnapshotExtention {
                        ReadPeriod     = haasGwSnapshotConfigurationInfo.ReadPeriod,
                        Items          = haasGwSnapshotConfigurationInfo.Items.
                            Cast<HaasNextGenerationSnapshotItemDescriptorInfo>().
                              Select(i => new XmlSnapshotItemDescriptor {
                                  Name         = i.Name,
                                  Converter    = i.Converter,
                                  Command      = i.Command,
                                  Parameter    = i.Parameter,
                              }
                            ).ToArray(),
                    }
                };
            // Reached both for a null snapshot and for a snapshot of another kind.
            return null;
        }
    }
}
