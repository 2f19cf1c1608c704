/*
 * Builds a backslash-joined device identifier from a driver configuration's type. For some drivers
 * it also uses details read from the configuration itself. A null configuration gives an empty
 * string, and driver types without their own case keep just the driver type name.
 */
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class DeviceIdManager
  {
    public static string GetDeviceId(DriverConfigurationInfo driverConfigurationInfo)
    {
      if (driverConfigurationInfo == null)
      {
        return System.String.Empty;
      }

      // The starting id is the driver type name alone. It stays in place for types the switch does
      // not override, for OPCUA without a DriverType attribute, and for a Fanuc type whose
      // configuration is not a FanucDriverConfigurationInfo.
      string[] deviceId = new[] { driverConfigurationInfo.Type.ToString() };
      switch (driverConfigurationInfo.Type)
      {
        case DorsanexDriverType.OPCUA:
          {
            // SingleOrDefault throws if more than one attribute is named DriverType. When exactly
            // one exists, the id becomes OPCUA followed by that attribute's value.
            var opcUaDeviceTypeAttribute = (driverConfigurationInfo as OpcUaDriverConfigurationInfo).RootDeviceInfo.Attributes
            .SingleOrDefault(a => a.Name == "DriverType");
            if (opcUaDeviceTypeAttribute != null)
            {
              deviceId = new[] { "OPCUA", opcUaDeviceTypeAttribute.Value };
            }
            break; 
          }
        case DorsanexDriverType.SiemensOperateSLD:
          deviceId = new[] { "Siemens", "OperateSLD" };
          break;
        case DorsanexDriverType.SiemensOperateSL7:
          deviceId = new[] { "Siemens", "OperateSL7" };
          break;
        case DorsanexDriverType.HaasMnet:
          deviceId = new[] { "Haas", "Mnet" };
          break;
        case DorsanexDriverType.HaasSerial:
          deviceId = new[] { "Haas", "Serial" };
          break;
        case DorsanexDriverType.HaasNextGeneration:
          deviceId = new[] { "Haas", "NextGeneration" };
          break;
        case DorsanexDriverType.Fanuc:
          if (driverConfigurationInfo is FanucDriverConfigurationInfo fanucConfiguration)
          {
            // Fanuc ids are built from the CNC type and then the model, each turned into a string.
            deviceId = new[] { fanucConfiguration.CncType.ToString(), fanucConfiguration.Model.ToString() };
          }

          break;
        case DorsanexDriverType.Dornier:
          deviceId = new[] { "Dornier" };
          break;
        case DorsanexDriverType.Mitsubishi:
          deviceId = new[] { "Mitsubishi_M700_M800" };
          break;
        case DorsanexDriverType.Citizen:
          deviceId = new[] { "Citizen_Mitsubishi" };
          break;
        case DorsanexDriverType.Ifm:
          deviceId = new[] { "Ifm VSE" };
          break;
        case DorsanexDriverType.MayerAndCie:
          deviceId = new[] { "MayerAndCie" };
          break;
        default:
          break;
      }

      // Joins the parts with a single backslash, so Haas and Mnet become Haas\Mnet. A one-element
      // array gives that element unchanged.
      return string.Join("\\", deviceId);
    }
  }
}
