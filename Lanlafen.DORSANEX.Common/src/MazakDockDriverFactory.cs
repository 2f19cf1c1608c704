/*
 * Converts Mazak dock driver settings between the XML model and the configuration-info model, in
 * both directions. Each public Get walks the driver, then its snapshots, then their items, through
 * private Get overloads that are picked by argument type. On the XML side, an item descriptor is
 * packed into one "valueType:url" string, which is split apart again on load.
 */
namespace Lanlafen.DORSANEX.Common;

using Contracts;


public class MazakDockDriverFactory : CommonDriverFactoryBase {
  /// <summary>
  /// Builds the driver info from XML. Type is set to MazakDock whatever the XML says, and host and
  /// port are read from the XML Device, so a null Device throws.
  /// </summary>
  public override DriverConfigurationInfo Get (XmlDriver xmlDriver)
  {
    return new MazakDriverConfigurationInfo {
      Name = xmlDriver.Name,
      Type = DorsanexDriverType.MazakDock,
      Identifier = xmlDriver.DriverIdentifier,
      AgentHost = xmlDriver.Device.IpAddress,
      AgentPort = xmlDriver.Device.Port,
      Snapshots = xmlDriver.Snapshots.Select (Get).ToArray ()
    };
  }
  /// <summary>
  /// Only Mazak-typed snapshots are accepted; any other type throws ArgumentException, so a single
  /// foreign snapshot aborts loading of the whole driver.
  /// </summary>
  SnapshotConfigurationBaseInfo Get (XmlSnapshot xmlSnapshot)
  {
    var snapshotConfiguration = xmlSnapshot.Configuration;

    if (xmlSnapshot.Type == DorsanexSnapshotType.Mazak)
      return new MazakSnapshotConfigurationInfo {
        Name = xmlSnapshot.Name,
        Group = xmlSnapshot.Group,
        Type = DorsanexSnapshotType.Mazak,
        Identifier = xmlSnapshot.SnapshotIdentifier,
        ReadPeriod = xmlSnapshot.Configuration.ReadPeriod,
        Items = xmlSnapshot.Configuration.Items.Select (Get).ToArray ()
      };

    throw new ArgumentException ();
  }
  SnapshotItemDescriptorInfo Get (XmlSnapshotItemDescriptor xmlSnapshotItemDescriptor)
  {
    // The stored item is "valueType:url", split on the first colon only, so a url that itself
    // contains a colon is kept whole; an item with no colon throws from
    // ElementAt(1).
    return new DockSnapshotItemDescriptorInfo {
      Name = xmlSnapshotItemDescriptor.Name,
      Url = xmlSnapshotItemDescriptor.Item.Split (new[] { ':' }, 2).ElementAt (1),
      ValueType = xmlSnapshotItemDescriptor.Item.Split (':').ElementAt (0)
    };
  }

  /// <summary>
  /// Returns null instead of throwing when given a non-Mazak config, unlike the loading direction.
  /// </summary>
  public override XmlDriver Get (DriverConfigurationInfo driverConfigurationInfo)
  {
    if (driverConfigurationInfo is not MazakDriverConfigurationInfo driverConfigInfo)
      return null;
    return new XmlDriver {
      Name = driverConfigInfo.Name,
      Type = DorsanexDriverType.MazakDock,
      DriverIdentifier = driverConfigInfo.Identifier,
      Device = new XmlDriverExtention { IpAddress = driverConfigInfo.AgentHost, Port = driverConfigInfo.AgentPort },
      Snapshots = driverConfigInfo.Snapshots.Select (Get).ToArray ()
    };
  }
  /// <summary>
  /// A null or non-Mazak snapshot becomes a null entry in the XML Snapshots array instead of being
  /// dropped.
  /// </summary>
  XmlSnapshot Get (SnapshotConfigurationBaseInfo snapshot)
  {
    if (snapshot == null)
      return null;
    if (snapshot is MazakSnapshotConfigurationInfo snapshotConfiguration)
      return new XmlSnapshot {
        Name = snapshot.Name,
        Group = snapshot.Group,
        SnapshotIdentifier = snapshot.Identifier,
        Type = DorsanexSnapshotType.Mazak,
        Configuration = new XmlMazakSnapshotExtension {
          ReadPeriod = snapshotConfiguration.ReadPeriod,
          Items = snapshotConfiguration.Items.Select (Get).ToArray ()
        }
      };
    return null;
  }
  XmlSnapshotItemDescriptor Get (SnapshotItemDescriptorInfo snapshotItemDescriptor)
  {
    if (snapshotItemDescriptor is not DockSnapshotItemDescriptorInfo descriptor)
      return null;

    // Joins ValueType and Url with one colon, the inverse of the split on load: ValueType "int"
    // with Url "a:b" gives "int:a:b", which loads back as "int" and "a:b".
    return new XmlSnapshotItemDescriptor {
      Name = descriptor.Name,
      Item = descriptor.ValueType + ":" + descriptor.Url,
    };
  }
}
