#if NET8_0
using System.Xml.Serialization;

using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Class to serialize DPА server's driver configuration into an Xml.
/// </summary>
[XmlRoot("driver")]
public class XmlDorsanexServerDriverConfiguration
{
  /// <summary>
  /// Controller driver of Xml-corresponding type.
  /// </summary>
  [XmlElement("driver")]
  public XmlDriver Driver { get; set; }

  /// <summary>
  /// Collection of controller driver states of Xml-corresponding type.
  /// </summary>
  [XmlArray("driverStates")]
  [XmlArrayItem(typeof(XmlDriverState), ElementName = "driverState")]
  public XmlDriverState[] DriverStates { get; set; }
}
#endif
