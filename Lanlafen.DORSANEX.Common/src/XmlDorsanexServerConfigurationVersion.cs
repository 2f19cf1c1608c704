#if NET8_0
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Xml-corresponding class to represent configuration version.
/// </summary>
[XmlRoot("root")]
public class XmlDorsanexServerConfigurationVersion
{
  /// <summary>
  /// Configuration version.
  /// </summary>
  [XmlAttribute("ver")]
  public int ConfigurationVersion { get; set; }
}
#endif
