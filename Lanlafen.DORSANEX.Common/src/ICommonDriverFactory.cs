#if NET8_0
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Interface to obtain and Info objects from Xml-objects.
/// </summary>
public interface ICommonDriverFactory
{
  /// <summary>
  /// Gets xml-corresponding complete Info of controller driver.
  /// </summary>
  DriverConfigurationInfo GetDriverConfigurationInfo(XmlDriver xmlDriver);

  /// <summary>
  /// Gets Xml-corresponding Info of controller driver with precedural values.
  /// </summary>
  DriverConfigurationInfo GetInvalidDriverConfiguration(DorsanexDriverType type, Guid driverIdentifier, string name);

  /// <summary>
  /// Gets Xml-corresponding driver.
  /// </summary>
  XmlDriver GetXmlDriver(DriverConfigurationInfo driverConfigurationInfo);
}
#endif
