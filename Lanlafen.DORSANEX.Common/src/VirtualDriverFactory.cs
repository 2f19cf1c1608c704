/*
 * Converts virtual driver configuration between the XML model and configuration info objects. On
 * read, each XML snapshot becomes a virtual snapshot whose read period is stored as whole
 * milliseconds. Its category is derived from the slash-separated snapshot name by
 * GetSnapshotTypeByName. Channels are copied with their axis and spindle counts. On write, the
 * read period goes back to a TimeSpan and channels are copied back. The category is not written,
 * because it is recomputed from the name on the next read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

public class VirtualDriverFactory: CommonDriverFactoryBase
{
  /// <inheritdoc />
  public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
  {
    // A null Snapshots collection yields an empty array. Device.Virtual.Chanels, by contrast, is
    // read without a null check.
    var snapshots = new List<SnapshotConfigurationBaseInfo>();
    if (xmlDriver.Snapshots != null) {
      foreach (var snapshot in xmlDriver.Snapshots) {
        // Snapshot and driver types are forced to Virtual whatever the XML says. The TimeSpan is
        // truncated to whole milliseconds by the int cast: 2.5 s becomes 2500, and 1.7 ms becomes
        // 1.
        snapshots.Add(new VirtualSnapshotConfigurationInfo {
          Name = snapshot.Name,
          Group = snapshot.Group,
          Type = DorsanexSnapshotType.Virtual,
          Identifier = snapshot.SnapshotIdentifier,
          ReadPeriod = (int)((TimeSpan)snapshot.Configuration.ReadPeriod).TotalMilliseconds,
          SnapshotType = GetSnapshotTypeByName(snapshot.Name)
        });
      }
    }

    return new VirtualDriverConfigurationInfo {
      Identifier = xmlDriver.DriverIdentifier,
      Name = xmlDriver.Name,
      Type = DorsanexDriverType.Virtual,
      Snapshots = snapshots.ToArray(),
      Chanels = xmlDriver.Device.Virtual.Chanels
        .Select(chanel => new ChannelInfo {
          Name = chanel.Name,
          AxisCount = chanel.AxisCount,
          SpindelCount = chanel.SpindelCount
        })
        .ToList()
    };
  }

  /// <inheritdoc />
  public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
  {
    // Null yields null. Otherwise the input must be a VirtualDriverConfigurationInfo for the
    // channel cast. Type is copied rather than forced, unlike on read.
    if (driverConfigurationInfo is null)
      return null;

    return new XmlDriver {
      DriverIdentifier = driverConfigurationInfo.Identifier,
      Name = driverConfigurationInfo.Name,
      Type = driverConfigurationInfo.Type,
      Snapshots = driverConfigurationInfo.Snapshots
        .Select(s => Get(s))
        .ToArray(),
      Device = new XmlDriverExtention {
          Virtual = new XmlVirtualDriverExtension {
							 Chanels = ((VirtualDriverConfigurationInfo)driverConfigurationInfo).Chanels
						.Select(chanel => new XmlVirtualDriverChanelInfoExtension {
          Name = chanel.Name,
          AxisCount = chanel.AxisCount,
          SpindelCount = chanel.SpindelCount
        })
								.ToArray()
          }
        }
    };
  }

  /// <summary>
  /// Casting a null reference gives null, so the cast before the null check does not throw for
  /// null. A non-null snapshot of another class throws InvalidCastException. Only ReadPeriod is
  /// written into Configuration.
  /// </summary>
  private XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
  {
    var config = (VirtualSnapshotConfigurationInfo)snapshotConfigurationInfo;
    if (snapshotConfigurationInfo != null) {
      return new XmlSnapshot {
        SnapshotIdentifier = snapshotConfigurationInfo.Identifier,
        Name = snapshotConfigurationInfo.Name,
        Group = snapshotConfigurationInfo.Group,
        Type = DorsanexSnapshotType.Virtual,
        Configuration = new XmlSnapshotExtention {
          ReadPeriod = TimeSpan.FromMilliseconds(config.ReadPeriod)
        }
      };
    }
    return null;
  }

  /// <summary>
  /// Classifies by the count of '/'-separated tokens, with case-insensitive matching. With two
  /// tokens, "Magazine/1" gives Magazine and any other first token gives Main. With three tokens
  /// the third decides, as in "Machine/1/Message", which gives Message. With four tokens the third
  /// decides, as in "Machine/1/Axis/X", which gives Axis. Empty segments count as tokens, so "a//b"
  /// has three. Any other count gives Undefinded.
  /// </summary>
  private static VirtualDriverSnapshotType GetSnapshotTypeByName(string name)
  {
    if (string.IsNullOrEmpty(name))
      return VirtualDriverSnapshotType.Undefinded;

    var snapshotNameTokens = name.Split('/');
    switch (snapshotNameTokens.Length) {
      case 2:
        return snapshotNameTokens[0].ToLowerInvariant() == "magazine"
          ? VirtualDriverSnapshotType.Magazine
          : VirtualDriverSnapshotType.Main;

      case 3:
        switch (snapshotNameTokens[2].ToLowerInvariant()) {
          case "processingprogram":
            return VirtualDriverSnapshotType.ProcessingProgram;

          case "message":
            return VirtualDriverSnapshotType.Message;

          case "machinestatistics":
            return VirtualDriverSnapshotType.MachineStatistics;

          default:
            return VirtualDriverSnapshotType.Undefinded;
        }

      case 4:
        switch (snapshotNameTokens[2].ToLowerInvariant()) {
          case "spindel":
            return VirtualDriverSnapshotType.Spindel;

          case "axis":
            return VirtualDriverSnapshotType.Axis;

          default:
            return VirtualDriverSnapshotType.Undefinded;
        }

      default:
        return VirtualDriverSnapshotType.Undefinded;
    }
  }

}
