/*
 * Maps MtConnect driver settings between the XML model and the configuration-info model, in both
 * directions. It handles two snapshot kinds: polled snapshots, which have a read period and
 * timeout, and subscription snapshots, whose interval and heartbeat are stored in XML as min and
 * max refresh periods. The public Get methods create empty targets and pass them to Fill overloads
 * that copy the fields. The loading Fill methods are public, so a caller can fill an instance it
 * already holds. Only the device IP address is kept, as the driver Uri.
 */
namespace Lanlafen.DORSANEX.Common;

using Contracts;


public class MtConnectDriverFactory : CommonDriverFactoryBase {
  public override DriverConfigurationInfo Get (XmlDriver xmlDriver)
  {
    var driver = new MtConnectDriverConfigurationInfo ();

    Fill (driver, xmlDriver);

    return driver;
  }
  public void Fill (MtConnectDriverConfigurationInfo driverConfigurationInfo, XmlDriver xmlDriver)
  {
    driverConfigurationInfo.Identifier = xmlDriver.DriverIdentifier;
    driverConfigurationInfo.Name = xmlDriver.Name;
    // Type is fixed to MtConnect whatever the XML holds.
    driverConfigurationInfo.Type = DorsanexDriverType.MtConnect;

    // A snapshot of any type other than the two MtConnect kinds becomes a null entry in this
    // array.
    driverConfigurationInfo.Snapshots = xmlDriver.Snapshots.Select (x => Get (x)).ToArray ();
    driverConfigurationInfo.Uri = xmlDriver.Device.IpAddress;
  }

  SnapshotConfigurationBaseInfo Get (XmlSnapshot xmlSnapshot)
  {
    SnapshotConfigurationBaseInfo result = null;

    // There is no default branch, so an unrecognised snapshot type leaves result null instead of
    // throwing.
    switch (xmlSnapshot.Type) {
      case DorsanexSnapshotType.MtConnect: {
          var configuration = new MtConnectSnapshotConfigurationInfo ();
          Fill (configuration, xmlSnapshot);
          result = configuration;
          break;
        }
      case DorsanexSnapshotType.MtConnectSubscription: {
          var configuration = new MtConnectSubscriptionSnapshotConfigurationInfo ();
          Fill (configuration, xmlSnapshot);
          result = configuration;
          break;
        }
    }
    return result;
  }
  public void Fill (MtConnectSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
  {
    snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
    snapshotConfigurationInfo.Name = xmlSnapshot.Name;
    snapshotConfigurationInfo.Group = xmlSnapshot.Group;
    snapshotConfigurationInfo.Type = DorsanexSnapshotType.MtConnect;

    // A snapshot with no Configuration element has no read period or items to give, so it is
    // rejected with InvalidOperationException.
    if (xmlSnapshot.Configuration == null)
      throw new InvalidOperationException ();

    snapshotConfigurationInfo.ReadPeriod = xmlSnapshot.Configuration.ReadPeriod;
    snapshotConfigurationInfo.ReadTimeout = xmlSnapshot.Configuration.ReadTimeout;
    snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items.Select (i => new MtConnectSnapshotItemDescriptorInfo () {
      Name = i.Name,
      Item = i.Item
    }).ToArray ();
  }
  public void Fill (MtConnectSubscriptionSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
  {
    snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
    snapshotConfigurationInfo.Name = xmlSnapshot.Name;
    snapshotConfigurationInfo.Group = xmlSnapshot.Group;
    snapshotConfigurationInfo.Type = DorsanexSnapshotType.MtConnectSubscription;

    if (xmlSnapshot.Configuration == null)
      throw new InvalidOperationException ();

    // The int cast truncates the refresh periods to whole milliseconds: 2.7 ms becomes 2, and on
    // saving it comes back as exactly 2 ms.
    snapshotConfigurationInfo.Interval = (int) xmlSnapshot.Configuration.MinRefreshPeriod.TotalMilliseconds;
    snapshotConfigurationInfo.Heartbeat = (int) xmlSnapshot.Configuration.MaxRefreshPeriod.TotalMilliseconds;
    snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items.Select (i => new MtConnectSnapshotItemDescriptorInfo () {
      Name = i.Name,
      Item = i.Item
    }).ToArray ();
  }

  /// <summary>
  /// Any non-null config that is not an MtConnect one fails the cast with InvalidCastException,
  /// unlike the Mazak and Mitsubishi factories, which return null.
  /// </summary>
  public override XmlDriver Get (DriverConfigurationInfo driverConfigurationInfo)
  {
    if (driverConfigurationInfo == null)
      return null;

    var xmlDriver = new XmlDriver ();

    Fill (xmlDriver, (MtConnectDriverConfigurationInfo) driverConfigurationInfo);

    return xmlDriver;
  }
  void Fill (XmlDriver xmlDriver, MtConnectDriverConfigurationInfo driverConfigurationInfo)
  {
    xmlDriver.DriverIdentifier = driverConfigurationInfo.Identifier;
    xmlDriver.Name = driverConfigurationInfo.Name;
    xmlDriver.Type = driverConfigurationInfo.Type;
    xmlDriver.Snapshots = driverConfigurationInfo.Snapshots.Select (s => Get (s)).ToArray ();
    // Only the Uri is written back, as IpAddress; Port is not set.
    xmlDriver.Device = new XmlDriverExtention { IpAddress = driverConfigurationInfo.Uri };
  }
  XmlSnapshot Get (SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
  {
    if (snapshotConfigurationInfo == null)
      return null;

    // Subscription snapshots are tested first. Every other non-null snapshot is cast to the polled
    // type and throws InvalidCastException if it is neither kind.
    if (snapshotConfigurationInfo is MtConnectSubscriptionSnapshotConfigurationInfo subscriptionConfiguration) {
      var result = new XmlSnapshot ();
      Fill (result, subscriptionConfiguration);

      return result;
    }
    else {
      var result = new XmlSnapshot ();
      Fill (result, (MtConnectSnapshotConfigurationInfo) snapshotConfigurationInfo);

      return result;
    }
  }
  void Fill (XmlSnapshot xml, MtConnectSnapshotConfigurationInfo snapshotConfigurationInfo)
  {
    xml.SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
    xml.Name = snapshotConfigurationInfo.Name;
    xml.Group = snapshotConfigurationInfo.Group;
    xml.Type = snapshotConfigurationInfo.Type;
    // Items are cast to MtConnectSnapshotItemDescriptorInfo, so an item of another type throws,
    // and each item is written with Converter NotDefined.
    xml.Configuration = new XmlSnapshotExtention {
      Items = snapshotConfigurationInfo.Items.Cast<MtConnectSnapshotItemDescriptorInfo> ().Select (i => new XmlSnapshotItemDescriptor {
        Name = i.Name,
        Item = i.Item,
        Converter = SnapshotItemConverterType.NotDefined
      }).ToArray (),
      ReadPeriod = snapshotConfigurationInfo.ReadPeriod,
      ReadTimeout = snapshotConfigurationInfo.ReadTimeout
    };
  }
  void Fill (XmlSnapshot xml, MtConnectSubscriptionSnapshotConfigurationInfo snapshotConfigurationInfo)
  {
    xml.SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
    xml.Name = snapshotConfigurationInfo.Name;
    xml.Group = snapshotConfigurationInfo.Group;
    xml.Type = snapshotConfigurationInfo.Type;
    // Interval and Heartbeat are turned back into TimeSpans here, the inverse of the truncating
    // cast on load.
    xml.Configuration = new XmlSnapshotExtention {
      Items = snapshotConfigurationInfo.Items.Cast<MtConnectSnapshotItemDescriptorInfo> ().Select (i => new XmlSnapshotItemDescriptor {
        Name = i.Name,
        Item = i.Item,
        Converter = SnapshotItemConverterType.NotDefined
      }).ToArray (),
      MinRefreshPeriod = TimeSpan.FromMilliseconds (snapshotConfigurationInfo.Interval),
      MaxRefreshPeriod = TimeSpan.FromMilliseconds (snapshotConfigurationInfo.Heartbeat),
    };
  }
}
