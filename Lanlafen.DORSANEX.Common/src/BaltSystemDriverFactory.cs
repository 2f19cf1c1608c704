/*
 * Translates BaltSystem driver settings between the XML model and the configuration-info model, in
 * both directions. Each public Get wraps a Fill that copies the fields. The driver-level Fill
 * passes every snapshot to a snapshot-level Get/Fill pair, so one call converts the whole tree.
 * Reading from XML fixes the driver and snapshot Type to BaltSystem, while writing to XML copies
 * whatever Type the info carries. The base class adds Enabled, common settings and validity around
 * these overrides.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

public class BaltSystemDriverFactory : CommonDriverFactoryBase
{
  /// <summary>
  /// Builds only the BaltSystem-specific part; the base class GetDriverConfigurationInfo calls this
  /// and then sets Enabled, Common and IsValid.
  /// </summary>
  public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
  {
    var driverConfigurationInfo = new BaltSystemDriverConfigurationInfo();
    Fill(driverConfigurationInfo, xmlDriver);
    return driverConfigurationInfo;
  }

  public void Fill(BaltSystemDriverConfigurationInfo driverConfigurationInfo, XmlDriver xmlDriver)
  {
    driverConfigurationInfo.Identifier                    = xmlDriver.DriverIdentifier;
    driverConfigurationInfo.Name                          = xmlDriver.Name;
    // Type is fixed here rather than read from the XML, so this path gives a BaltSystem info
    // whatever the XML says.
    driverConfigurationInfo.Type                          = DorsanexDriverType.BaltSystem;
    // Snapshots and Device.BaltSystem must be present: Select throws on a null sequence, and a
    // null Device or BaltSystem throws on member access.
    driverConfigurationInfo.Snapshots = xmlDriver.Snapshots.Select(x => Get(x)).ToArray();
    driverConfigurationInfo.Host                          = xmlDriver.Device.BaltSystem.Host;
    driverConfigurationInfo.LogRetentionFiles             = xmlDriver.Device.BaltSystem.LogRetentionFiles;
    driverConfigurationInfo.Username                      = xmlDriver.Device.BaltSystem.Username;
    driverConfigurationInfo.Password                      = xmlDriver.Device.BaltSystem.Password;
    driverConfigurationInfo.MonitoringFolder              = xmlDriver.Device.BaltSystem.MonitoringFolder;
  }

  private Contracts.SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
  {
    var snapshotConfigurationInfo = new BaltSystemSnapshotConfigurationInfo();
    Fill(snapshotConfigurationInfo, xmlSnapshot);
    return snapshotConfigurationInfo;
  }

  public void Fill(BaltSystemSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
  {
    snapshotConfigurationInfo.Identifier                    = xmlSnapshot.SnapshotIdentifier;
    snapshotConfigurationInfo.Name                          = xmlSnapshot.Name;
    snapshotConfigurationInfo.Group                         = xmlSnapshot.Group;
    snapshotConfigurationInfo.Type                          = DorsanexSnapshotType.BaltSystem;
    // Identifier, Name and Group are already written when this throws, so a missing Configuration
    // leaves the target object half filled.
    if (xmlSnapshot.Configuration == null)
      throw new System.InvalidOperationException();
    snapshotConfigurationInfo.ReadPeriod = (TimeSpan)xmlSnapshot.Configuration.ReadPeriod;
    snapshotConfigurationInfo.ProcessNumber = xmlSnapshot.Configuration.ProcessNumber;
    // Only the item name is carried over; the converter held on the XML item is not read.
    snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items
      .Select(i => new SnapshotItemDescriptorInfo { Name = i.Name })
      .ToArray();
  }

  public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
  {
    if (driverConfigurationInfo == null)
      return null;
    var xmlDriver = new XmlDriver();
    // The cast throws InvalidCastException for a configuration of another driver type; a null
    // argument returns null before reaching it.
    Fill(xmlDriver, (BaltSystemDriverConfigurationInfo)driverConfigurationInfo);
    return xmlDriver;
  }

  private void Fill(XmlDriver xmlDriver, BaltSystemDriverConfigurationInfo driverConfigurationInfo)
  {
    xmlDriver.DriverIdentifier                  = driverConfigurationInfo.Identifier;
    xmlDriver.Name                          = driverConfigurationInfo.Name;
    xmlDriver.Type                          = driverConfigurationInfo.Type;
    // A null snapshot entry becomes a null XML entry, because the snapshot Get returns null for
    // null input.
    xmlDriver.Snapshots = driverConfigurationInfo.Snapshots.Select(x => Get(x)).ToArray();
    // A new Device is built that holds only the BaltSystem extension.
    xmlDriver.Device = new XmlDriverExtention {
      BaltSystem = new XmlBaltSystemDriverExtention {
        Host                  = driverConfigurationInfo.Host,
        Username              = driverConfigurationInfo.Username,
        Password              = driverConfigurationInfo.Password,
        LogRetentionFiles     = driverConfigurationInfo.LogRetentionFiles,
        MonitoringFolder      = driverConfigurationInfo.MonitoringFolder
      }
    };
  }

  private Contracts.XmlSnapshot Get(Contracts.SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
  {
    if (snapshotConfigurationInfo == null)
      return null;
    var xmlSnapshot = new Contracts.XmlSnapshot();
    Fill(xmlSnapshot, (BaltSystemSnapshotConfigurationInfo)snapshotConfigurationInfo);
    return xmlSnapshot;
  }

  private void Fill(XmlSnapshot xml, BaltSystemSnapshotConfigurationInfo snapshotConfigurationInfo)
  {
    xml.SnapshotIdentifier        = snapshotConfigurationInfo.Identifier;
    xml.Name                      = snapshotConfigurationInfo.Name;
    xml.Group                     = snapshotConfigurationInfo.Group;
    xml.Type                      = snapshotConfigurationInfo.Type;
    xml.Configuration = new XmlSnapshotExtention {
      Items = snapshotConfigurationInfo.Items.Select(i =>
        new XmlSnapshotItemDescriptor()
        {
          Name      = i.Name,
          Converter = SnapshotItemConverterType.NotDefined
        })
        .ToArray(),
      ReadPeriod                    = (XmlTimeSpan)snapshotConfigurationInfo.ReadPeriod,
      ProcessNumber                 = snapshotConfigurationInfo.ProcessNumber
    };
  }
}
