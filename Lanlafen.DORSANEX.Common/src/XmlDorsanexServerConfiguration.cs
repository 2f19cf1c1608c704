#if NET8_0
using System.Xml.Serialization;

using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Class to serialize a complete DPА server configuration into an Xml.
/// </summary>
[XmlRoot("root")]
public class XmlDorsanexServerConfiguration
{
  /// <summary>
  /// Collection of controller drivers of Xml-corresponding type.
  /// </summary>
  [XmlArray("drivers")]
  [XmlArrayItem(typeof(XmlDriver), ElementName = "driver")]
  public XmlDriver[] Drivers { get; set; }

  /// <summary>
  /// Configuration of external interfaces of Xml-corresponding type.
  /// </summary>
  [XmlElement("externalInterfaces")]
  public XmlExternalInterfaces ExternalInterfaces { get; set; }

  /// <summary>
  /// Collection of controller states of Xml-corresponding type.
  /// </summary>
  [XmlArray("states")]
  [XmlArrayItem(typeof(XmlState), ElementName = "state")]
  public XmlState[] States { get; set; }

  /// <summary>
  /// Collection of controller driver states of Xml-corresponding type.
  /// </summary>
  [XmlArray("driverStates")]
  [XmlArrayItem(typeof(XmlDriverState), ElementName = "driverState")]
  public XmlDriverState[] DriverStates { get; set; }

  /// <summary>
  /// Collection of event transports of Xml-corresponding type.
  /// </summary>
  [XmlArray("transports")]
  [XmlArrayItem(typeof(XmlTransport), ElementName = "transport")]
  public XmlTransport[] Transports { get; set; }
}
#endif
