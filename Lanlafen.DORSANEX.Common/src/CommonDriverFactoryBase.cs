/*
 * Shared base for driver factories that convert between XML driver records and configuration-info
 * objects. Subclasses implement the two abstract Get methods for their own fields. The public
 * GetDriverConfigurationInfo and GetXmlDriver wrap those methods and add the fields every driver
 * shares: Enabled, validity and common settings. The base also builds placeholder configurations
 * for a given driver type. It converts dependent arguments as well, parsing constant values from
 * text by their declared value type and writing them back as text.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Common.Properties;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

public abstract class CommonDriverFactoryBase : ICommonDriverFactory
{
  public abstract DriverConfigurationInfo Get(XmlDriver xmlDriver);
  public abstract XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo);

  /// <summary>
  /// A missing settings element falls back to CreateDefault instead of leaving Common null.
  /// </summary>
  private CommonDriverConfigurationInfo GetCommonDriverConfigurationInfo(XmlCommonSettings xmlCommonSettings)
  {
    if (xmlCommonSettings == null)
      return CommonDriverConfigurationInfo.CreateDefault();
    return new() {
      ReadPeriodMultiplier = xmlCommonSettings.ReadPeriodMultiplier,
      AllowScreenshot = xmlCommonSettings.AllowScreenshot,
      Language = xmlCommonSettings.Language
    };
  }

  /// <summary>
  /// IsValid is set to true for any record that converts without an exception; if the subclass Get
  /// fails, its exception propagates unchanged.
  /// </summary>
  public DriverConfigurationInfo GetDriverConfigurationInfo(XmlDriver xmlDriver)
  {
    var result = Get(xmlDriver);

    result.Enabled = xmlDriver.Enabled;
    result.Common = GetCommonDriverConfigurationInfo(xmlDriver.CommonSettings);
    result.IsValid = true;
    return result;
  }

  /// <summary>
  /// Produces an empty configuration of the matching subclass that carries only name, identifier
  /// and type; IsValid, Enabled and Common are not set here.
  /// </summary>
  public DriverConfigurationInfo GetInvalidDriverConfiguration(DorsanexDriverType type, Guid driverIdentifier, string name)
  {
    var result = GetConfigurationForType(type);
    result.Name = name;
    result.Identifier = driverIdentifier;
    result.Type = type;
    return result;
  }

  private DriverConfigurationInfo GetConfigurationForType(DorsanexDriverType driverType)
  {
    switch (driverType) {
      case DorsanexDriverType.BaltSystem:
        return new BaltSystemDriverConfigurationInfo();
      case DorsanexDriverType.HaasMnet:
        return new HaasMnetDriverConfigurationInfo();
      case DorsanexDriverType.HaasSerial:
        return new HaasSerialDriverConfigurationInfo();
      case DorsanexDriverType.HaasNextGeneration:
        return new HaasNextGenerationDriverConfigurationInfo();
      case DorsanexDriverType.HeidenhainNCK:
        return new HeidenhainNCKDriverConfigurationInfo();
      case DorsanexDriverType.HeidenhainITNC:
        return new HeidenhainITNCDriverConfigurationInfo();
      case DorsanexDriverType.Mayak:
        return new MayakDriverConfigurationInfo();
      case DorsanexDriverType.SiemensOperateSLD:
        return new SiemensOperateSldDriverConfigurationInfo();
      case DorsanexDriverType.SiemensOperateSL7:
        return new SiemensOperateSl7DriverConfigurationInfo();
      case DorsanexDriverType.OkumaDock:
        return new OkumaDriverConfigurationInfo();
      case DorsanexDriverType.Virtual:
        return new VirtualDriverConfigurationInfo();
      case DorsanexDriverType.MtConnect:
        return new MtConnectDriverConfigurationInfo();
      case DorsanexDriverType.Fanuc:
        return new FanucDriverConfigurationInfo();
      // Both Mitsubishi variants share one class, so the initializer sets Type to keep which
      // variant was requested.
      case DorsanexDriverType.Mitsubishi:
      case DorsanexDriverType.MitsubishiPro:
        return new MitsubishiDriverConfigurationInfo {
          Type = driverType
        };
      case DorsanexDriverType.MazakDock:
        return new MazakDriverConfigurationInfo();
      case DorsanexDriverType.Dornier:
        return new DornierDriverConfigurationInfo();
      case DorsanexDriverType.Ifm:
        return new IfmDriverConfigurationInfo();
      case DorsanexDriverType.MayerAndCie:
        return new MayerAndCieDriverConfigurationInfo();
      case DorsanexDriverType.OPCUA:
        return new OpcUaDriverConfigurationInfo();
      // Any enum value without a case, including an undefined integer cast to the enum, throws
      // NotSupportedException with the type in the message.
      default:
        throw new NotSupportedException(string.Format(Resources.DriverType0IsNotSupported, driverType));
    }
  }

  /// <summary>
  /// Parse calls use the current culture, so reading "1.5" as Double depends on the decimal
  /// separator in effect; for example "42" with Int returns a boxed 42. A null value throws for
  /// every numeric, Boolean, date and time type, while String returns it as is.
  /// </summary>
  protected static object CastConstantValue(string value, TypedValueTypeInfo valueType)
  {
    switch (valueType) {
      case TypedValueTypeInfo.Boolean:
        return bool.Parse(value);
      case TypedValueTypeInfo.Byte:
        return byte.Parse(value);
      case TypedValueTypeInfo.Sbyte:
        return sbyte.Parse(value);
      case TypedValueTypeInfo.Short:
        return short.Parse(value);
      case TypedValueTypeInfo.Ushort:
        return ushort.Parse(value);
      case TypedValueTypeInfo.Int:
        return int.Parse(value);
      case TypedValueTypeInfo.Uint:
        return uint.Parse(value);
      case TypedValueTypeInfo.Long:
        return long.Parse(value);
      case TypedValueTypeInfo.Ulong:
        return ulong.Parse(value);
      case TypedValueTypeInfo.Float:
        return float.Parse(value);
      case TypedValueTypeInfo.Double:
        return double.Parse(value);
      case TypedValueTypeInfo.Decimal:
        return decimal.Parse(value);
      case TypedValueTypeInfo.String:
        return value;
      case TypedValueTypeInfo.DateTime:
        return DateTime.Parse(value);
      case TypedValueTypeInfo.TimeSpan:
        return TimeSpan.Parse(value);
      // Object has no textual form to parse, so it is rejected with the enum name as the message.
      case TypedValueTypeInfo.Object:
        throw new InvalidDataException(Enum.GetName(typeof(TypedValueTypeInfo), valueType));
      default:
        throw new ArgumentOutOfRangeException();
    }
  }

  protected DependentArgumentConfigurationInfo Get(XmlDependentArgument xmlDependentArgument)
  {
    // For a constant, the value is parsed and the snapshot reference is replaced by Guid.Empty;
    // otherwise ConstantValue stays null. SnapshotItemName is copied in both cases, unlike the
    // write path, which clears it for constants.
    var result = new DependentArgumentConfigurationInfo {
      DependentArgumentName = xmlDependentArgument.Name,
      IsConstant = xmlDependentArgument.IsConstant,
      ConstantValue = xmlDependentArgument.IsConstant ? CastConstantValue(xmlDependentArgument.ConstantValue, xmlDependentArgument.ValueType) : null,
      SnapshotIdentifier = xmlDependentArgument.IsConstant
        ? Guid.Empty
        : xmlDependentArgument.SnapshotIdentifier,
      SnapshotItemName = xmlDependentArgument.SnapshotItemName
    };
    return result;
  }

  public XmlCommonSettings GetCommonSettings(CommonDriverConfigurationInfo commonDriverConfigurationInfo)
  {
    // A null info writes fixed defaults: multiplier 1, screenshots allowed, language "en".
    if (commonDriverConfigurationInfo == null)
      return new XmlCommonSettings {
        ReadPeriodMultiplier = 1d,
        AllowScreenshot = true,
        Language = "en"
      };
    return new XmlCommonSettings {
      ReadPeriodMultiplier = commonDriverConfigurationInfo.ReadPeriodMultiplier,
      AllowScreenshot = commonDriverConfigurationInfo.AllowScreenshot,
      Language = commonDriverConfigurationInfo.Language
    };
  }

  public XmlDriver GetXmlDriver(DriverConfigurationInfo driverConfigurationInfo)
  {
    if (driverConfigurationInfo == null)
      return null;

    // IsValid is copied from the info rather than forced, so a configuration marked invalid stays
    // marked invalid in the XML.
    var result = Get(driverConfigurationInfo);
    result.Enabled = driverConfigurationInfo.Enabled;
    result.IsValid = driverConfigurationInfo.IsValid;
    result.CommonSettings = GetCommonSettings(driverConfigurationInfo.Common);

    return result;
  }

  protected XmlDependentArgument Get(DependentArgumentConfigurationInfo dependentArgumentConfigurationInfo)
  {
    if (dependentArgumentConfigurationInfo == null)
      return null;

    var result = new XmlDependentArgument();
    Fill(result, dependentArgumentConfigurationInfo);
    return result;
  }

  private void Fill(XmlDependentArgument xmlDependentArgument, DependentArgumentConfigurationInfo dependentArgumentConfigurationInfo)
  {
    xmlDependentArgument.Name = dependentArgumentConfigurationInfo.DependentArgumentName;
    xmlDependentArgument.IsConstant = dependentArgumentConfigurationInfo.IsConstant;
    // ConstantValue must be non-null when IsConstant is set, because ToString and GetType are
    // called on it; ToString uses the current culture, as the Parse calls on the read side do.
    // Example: a boxed int 42 becomes "42", with ValueType taken from TypeMapHelper.Map of
    // System.Int32.
    xmlDependentArgument.ConstantValue = dependentArgumentConfigurationInfo.IsConstant
      ? dependentArgumentConfigurationInfo.ConstantValue.ToString()
      : string.Empty;
    xmlDependentArgument.ValueType = dependentArgumentConfigurationInfo.IsConstant
      ? TypeMapHelper.Map(dependentArgumentConfigurationInfo.ConstantValue.GetType())
      : default;
    // For a constant the snapshot reference fields are blanked; for a snapshot reference
    // ConstantValue is empty and ValueType is the enum default.
    xmlDependentArgument.SnapshotIdentifier = dependentArgumentConfigurationInfo.IsConstant
      ? Guid.Empty
      : dependentArgumentConfigurationInfo.SnapshotIdentifier;
    xmlDependentArgument.SnapshotItemName = dependentArgumentConfigurationInfo.IsConstant
      ? string.Empty
      : dependentArgumentConfigurationInfo.SnapshotItemName;
  }
}
