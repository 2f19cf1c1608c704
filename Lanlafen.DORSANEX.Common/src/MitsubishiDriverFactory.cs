/*
 * Maps Mitsubishi driver settings between the XML model and the configuration-info model, in both
 * directions. The driver, its snapshots and their items each go through a Get overload chosen by
 * argument type. Item strings are copied as they are, with no parsing.
 */
namespace Lanlafen.DORSANEX.Common;

using Contracts;

public class MitsubishiDriverFactory : CommonDriverFactoryBase {
  /// <summary>
  /// Unlike the Mazak mapping, the driver Type is copied from the XML instead of being fixed, and a
  /// null Device throws.
  /// </summary>
  public override DriverConfigurationInfo Get (XmlDriver xmlDriver)
  {
    return new MitsubishiDriverConfigurationInfo {
      Name = xmlDriver.Name,
      Type = xmlDriver.Type,
      Identifier = xmlDriver.DriverIdentifier,
      IpAddress = xmlDriver.Device.IpAddress,
      Port = xmlDriver.Device.Port,
      Snapshots = xmlDriver.Snapshots.Select (Get).ToArray ()
    };
  }
  /// <summary>
  /// The XML snapshot type is not checked, so every snapshot loads as a Mitsubishi snapshot.
  /// </summary>
  SnapshotConfigurationBaseInfo Get (XmlSnapshot xml)
  {
    return new MitsubishiSnapshotConfigurationInfo {
      Name = xml.Name,
      Group = xml.Group,
      Type = DorsanexSnapshotType.Mitsubishi,
      Identifier = xml.SnapshotIdentifier,
      ReadPeriod = xml.Configuration.ReadPeriod,
      Items = xml.Configuration.Items.Select (Get).ToArray ()
    };
  }
  /// <summary>
  /// Item is passed through unchanged, so the XML and info forms hold the same string.
  /// </summary>
  SnapshotItemDescriptorInfo Get (XmlSnapshotItemDescriptor xml)
  {
    return new MitsubishiSnapshotItemDescriptorInfo {
      Name = xml.Name,
      Item = xml.Item
    };
  }

  /// <summary>
  /// Returns null for any config that is not a Mitsubishi one.
  /// </summary>
  public override XmlDriver Get (DriverConfigurationInfo driverConfigurationInfo)
  {
    if (driverConfigurationInfo is MitsubishiDriverConfigurationInfo driver)
      return new XmlDriver {
        Name = driver.Name,
        Type = driverConfigurationInfo.Type,
        DriverIdentifier = driver.Identifier,
        Device = new XmlDriverExtention { IpAddress = driver.IpAddress, Port = driver.Port },
        Snapshots = driver.Snapshots.Select (Get).ToArray ()
      };
    return null;
  }
  /// <summary>
  /// Snapshots or items of other types map to null and stay in the output arrays as null entries.
  /// </summary>
  XmlSnapshot Get (SnapshotConfigurationBaseInfo snapshotConfigurationBaseInfo)
  {
    if (snapshotConfigurationBaseInfo is MitsubishiSnapshotConfigurationInfo snapshotConfiguration)
      return new XmlSnapshot {
        Name = snapshotConfiguration.Name,
        Group = snapshotConfiguration.Group,
        Type = DorsanexSnapshotType.Mitsubishi,
        SnapshotIdentifier = snapshotConfiguration.Identifier,
        Configuration = new XmlSnapshotExtention {
          ReadPeriod = snapshotConfiguration.ReadPeriod,
          Items = snapshotConfiguration.Items.Select (Get).ToArray ()
        }
      };
    return null;
  }
  XmlSnapshotItemDescriptor Get (SnapshotItemDescriptorInfo snapshotItemDescriptorInfo)
  {
    if (snapshotItemDescriptorInfo is MitsubishiSnapshotItemDescriptorInfo snapshotItem)
      return new XmlSnapshotItemDescriptor {
        Name = snapshotItem.Name,
        Item = snapshotItem.Item
      };
    return null;
  }
}
