#if NET8_0
using System.Xml.Serialization;

using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Class to serialize DPА server's configuration with version number into an Xml.
/// </summary>
[XmlRoot("root")]
public class XmlDorsanexServerVersionedConfiguration : XmlDorsanexServerConfigurationVersion
{
  /// <summary>
  /// Collection of controller drivers of Xml-corresponding type with version number.
  /// </summary>
  [XmlArray("drivers")]
  [XmlArrayItem(typeof(XmlDriverInfo), ElementName = "driverInfo")]
  public XmlDriverInfo[] Drivers { get; set; }

  /// <summary>
  /// Xml-corresponding type instance of configuration of external interfaces.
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
  /// Collection of event transports of Xml-corresponding type.
  /// </summary>
  [XmlArray("transports")]
  [XmlArrayItem(typeof(XmlTransport), ElementName = "transport")]
  public XmlTransport[] Transports { get; set; }
}
#endif
