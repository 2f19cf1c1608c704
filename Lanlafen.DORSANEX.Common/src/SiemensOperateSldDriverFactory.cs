/*
 * Converts configuration for this driver type in both directions, between the XML model and the
 * configuration info objects. Reading goes from Get(XmlDriver) to Get(XmlSnapshot), which picks a
 * snapshot class by type; a Fill overload copies that snapshot's fields, and
 * Get(XmlSnapshotItemDescriptor) maps each item. Writing goes from Get(DriverConfigurationInfo)
 * through Get(SnapshotConfigurationBaseInfo) and Fill(XmlSnapshot, ...) to GetXml for items. The
 * item type values pair with classes the same way in both directions: predefined with the base
 * descriptor class, user-defined with the user-defined subclass. No state is kept between calls.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;
using static Lanlafen.DORSANEX.Contracts.DorsanexSnapshotItemType;
using static Lanlafen.DORSANEX.Contracts.DorsanexSnapshotType;

public class SiemensOperateSldDriverFactory: CommonDriverFactoryBase
{
  /// <summary>
  /// xmlDriver, its Device and its Snapshots are read without null checks. Dde may be null, which
  /// leaves Service and Topic null and UseToolCatalogue false. Each snapshot goes through
  /// Get(XmlSnapshot), which is picked by overload resolution from the element type.
  /// </summary>
  public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
  {
    var driver = new SiemensOperateSldDriverConfigurationInfo {
      Identifier = xmlDriver.DriverIdentifier,
      Name = xmlDriver.Name,
      Type = xmlDriver.Type,
      Host = xmlDriver.Device.IpAddress,
      Port = (int)xmlDriver.Device.Port,
      Service = xmlDriver.Device.Dde?.Service,
      Topic = xmlDriver.Device.Dde?.Topic,
      UseToolCatalogue = xmlDriver.Device.Dde?.UseToolCatalogue ?? false,
      Snapshots = xmlDriver.Snapshots.Select(Get).ToArray(),
    };
    return driver;
  }

  /// <summary>
  /// Only request, subscription and parameter snapshot types produce an object; any other type
  /// yields a null entry in the snapshot array.
  /// </summary>
  private SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
  {
    // Stays null when no case matches, so an unmatched snapshot type keeps its slot in the array
    // as null rather than being dropped.
    SnapshotConfigurationBaseInfo result = null;
    switch (xmlSnapshot.Type) {
      case SiemensAdvancedRequest: {
        var snapshotConfigurationInfo = new SiemensAdvancedRequestSnapshotConfigurationInfo();
        Fill(snapshotConfigurationInfo, xmlSnapshot);
        result = snapshotConfigurationInfo;
        break;
      }
      case SiemensAdvancedSubscription: {
        var snapshotConfigurationInfo = new SiemensAdvancedSubscriptionSnapshotConfigurationInfo();
        Fill(snapshotConfigurationInfo, xmlSnapshot);
        result = snapshotConfigurationInfo;
        break;
      }
      case SiemensParameterRequest: {
        var snapshotConfigurationInfo = new SiemensParameterSnapshotConfigurationInfo();
        Fill(snapshotConfigurationInfo, xmlSnapshot);
        result = snapshotConfigurationInfo;
        break;
      }
    }
    return result;
  }

  /// <summary>
  /// Type is set from the constant rather than copied, matching the case that called this overload.
  /// Items go through Get(XmlSnapshotItemDescriptor). It throws for an unknown item type, so one
  /// bad item fails the whole driver conversion.
  /// </summary>
  private void Fill(SiemensAdvancedRequestSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
  {
    snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
    snapshotConfigurationInfo.Name = xmlSnapshot.Name;
    snapshotConfigurationInfo.Group = xmlSnapshot.Group;
    snapshotConfigurationInfo.Type = SiemensAdvancedRequest;
    snapshotConfigurationInfo.ReadPeriod = xmlSnapshot.Configuration.ReadPeriod;
    snapshotConfigurationInfo.ReadTimeout = xmlSnapshot.Configuration.ReadTimeout;
    snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items.Select(Get).ToArray();
  }

  /// <summary>
  /// Subscriptions take MinRefreshPeriod and MaxRefreshPeriod into MinPeriod and MaxPeriod.
  /// ReadPeriod and ReadTimeout are not read here.
  /// </summary>
  private void Fill(SiemensAdvancedSubscriptionSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
  {
    snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
    snapshotConfigurationInfo.Name = xmlSnapshot.Name;
    snapshotConfigurationInfo.Group = xmlSnapshot.Group;
    snapshotConfigurationInfo.Type = SiemensAdvancedSubscription;
    snapshotConfigurationInfo.MinPeriod = xmlSnapshot.Configuration.MinRefreshPeriod;
    snapshotConfigurationInfo.MaxPeriod = xmlSnapshot.Configuration.MaxRefreshPeriod;
    snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items.Select(Get).ToArray();
  }

  /// <summary>
  /// Copies the same fields as the request overload, but into the parameter snapshot class.
  /// </summary>
  private void Fill(SiemensParameterSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
  {
    snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
    snapshotConfigurationInfo.Name = xmlSnapshot.Name;
    snapshotConfigurationInfo.Group = xmlSnapshot.Group;
    snapshotConfigurationInfo.Type = SiemensParameterRequest;
    snapshotConfigurationInfo.ReadPeriod = xmlSnapshot.Configuration.ReadPeriod;
    snapshotConfigurationInfo.ReadTimeout = xmlSnapshot.Configuration.ReadTimeout;
    snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items.Select(Get).ToArray();
  }

  /// <summary>
  /// A predefined item gets the base descriptor class. A user-defined item gets the subclass that
  /// also carries ValueType, Service and Topic. Name and Item are set after the switch for both.
  /// Any other type throws NotSupportedException, with the type name as the message.
  /// </summary>
  private SiemensAdvancedSnapshotItemDescriptorInfo Get(XmlSnapshotItemDescriptor xmlSnapshotItemDescriptor)
  {
    SiemensAdvancedSnapshotItemDescriptorInfo info;
    switch (xmlSnapshotItemDescriptor.Type)
    {
      case SiemensPredefined:
        info = new SiemensAdvancedSnapshotItemDescriptorInfo();
        break;
      case SiemensUserDefined:
        info = new SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo {
          ValueType = xmlSnapshotItemDescriptor.ValueType,
          Service = xmlSnapshotItemDescriptor.Service,
          Topic = xmlSnapshotItemDescriptor.Topic,
        };
        break;
      default:
        throw new NotSupportedException(xmlSnapshotItemDescriptor.Type.ToString());
    }
    info.Name = xmlSnapshotItemDescriptor.Name;
    info.Item = xmlSnapshotItemDescriptor.Item;
    return info;
  }

  /// <summary>
  /// Null input yields null. Any other input must be the Siemens configuration class, or the cast
  /// throws InvalidCastException. Dde is always written, even when Service and Topic are null. A
  /// driver read from XML without Dde therefore comes back with one. Port is narrowed to ushort, so
  /// 70000 would wrap to 4464.
  /// </summary>
  public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
  {
    if (driverConfigurationInfo is null)
      return null;

    var driverConfiguration = (SiemensOperateSldDriverConfigurationInfo)driverConfigurationInfo;
    return new XmlDriver {
      DriverIdentifier = driverConfigurationInfo.Identifier,
      Name = driverConfigurationInfo.Name,
      Type = driverConfigurationInfo.Type,
      Device = new XmlDriverExtention {
        IpAddress = driverConfiguration.Host,
        Port = (ushort)driverConfiguration.Port,
        Dde = new XmlDdeDriverExtenson {
          Service = driverConfiguration.Service,
          Topic = driverConfiguration.Topic,
          UseToolCatalogue = driverConfiguration.UseToolCatalogue,
        }
      },
      Snapshots = driverConfigurationInfo.Snapshots.Select(Get).ToArray(),
    };
  }

  /// <summary>
  /// Null entries, such as those made for unmatched types on read, become null XmlSnapshot entries,
  /// so the array keeps its length and order.
  /// </summary>
  private XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
  {
    if (snapshotConfigurationInfo is null)
      return null;

    var xml = new XmlSnapshot();
    Fill(xml, snapshotConfigurationInfo);
    return xml;
  }

  /// <summary>
  /// The common fields are copied for every type. For a type none of the cases match, Configuration
  /// is left unset.
  /// </summary>
  private void Fill(XmlSnapshot xml, SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
  {
    xml.SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
    xml.Name = snapshotConfigurationInfo.Name;
    xml.Group = snapshotConfigurationInfo.Group;
    xml.Type = snapshotConfigurationInfo.Type;

    // Subscription snapshots are written with min and max refresh periods instead of read period
    // and timeout.
    switch (snapshotConfigurationInfo.Type) {
      // Cast throws InvalidCastException if any item is not a descriptor of this class.
      case SiemensAdvancedRequest: {
        var info = (SiemensAdvancedRequestSnapshotConfigurationInfo)snapshotConfigurationInfo;
        xml.Configuration = new XmlSnapshotExtention
        {
          ReadPeriod = info.ReadPeriod,
          ReadTimeout = info.ReadTimeout,
          Items = info.Items.Cast<SiemensAdvancedSnapshotItemDescriptorInfo>().Select(GetXml).ToArray()
        };

        break;
      }
      case SiemensAdvancedSubscription: {
        var info = (SiemensAdvancedSubscriptionSnapshotConfigurationInfo)snapshotConfigurationInfo;
        xml.Configuration = new XmlSnapshotExtention
        {
          MinRefreshPeriod = info.MinPeriod,
          MaxRefreshPeriod = info.MaxPeriod,
          Items = info.Items.Cast<SiemensAdvancedSnapshotItemDescriptorInfo>().Select(GetXml).ToArray()
        };
        break;
      }
      case SiemensParameterRequest: {
        var info = (SiemensParameterSnapshotConfigurationInfo)snapshotConfigurationInfo;
        xml.Configuration = new XmlSnapshotExtention
        {
          ReadPeriod = info.ReadPeriod,
          ReadTimeout = info.ReadTimeout,
          Items = info.Items.Cast<SiemensAdvancedSnapshotItemDescriptorInfo>().Select(GetXml).ToArray()
        };
        break;
      }
    }
  }

  /// <summary>
  /// The type is chosen from the runtime class. A user-defined subclass instance is marked
  /// user-defined with its extra fields. Everything else is marked predefined with only Name and
  /// Item. This reverses Get(XmlSnapshotItemDescriptor).
  /// </summary>
  private XmlSnapshotItemDescriptor GetXml(SiemensAdvancedSnapshotItemDescriptorInfo siemensAdvancedSnapshotItemDescriptorInfo)
  {
    var xml = new XmlSnapshotItemDescriptor {
      Name = siemensAdvancedSnapshotItemDescriptorInfo.Name,
      Item = siemensAdvancedSnapshotItemDescriptorInfo.Item
    };
    if (siemensAdvancedSnapshotItemDescriptorInfo is SiemensAdvancedUserDefinedSnapshotItemDescriptorInfo userDefined) {
      xml.Type = SiemensUserDefined;
      xml.ValueType = userDefined.ValueType;
      xml.Service = userDefined.Service;
      xml.Topic = userDefined.Topic;
      return xml;
    }
    xml.Type = SiemensPredefined;
    return xml;
  }
}
