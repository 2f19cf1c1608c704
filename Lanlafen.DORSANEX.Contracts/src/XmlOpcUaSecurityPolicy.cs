using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// One active security policy of the OPC UA interface, stored as its mode and policy name.
  /// </summary>
  [XmlType("activePolicy")]
  public class XmlOpcUaSecurityPolicy
  {
    [XmlAttribute("securityMode")]
    public string SecurityMode { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }

    /// <summary>
    /// A policy can be built from this entry only when both the mode and the name are given.
    /// </summary>
    [XmlIgnore]
    public bool IsValid => !string.IsNullOrWhiteSpace(SecurityMode) && !string.IsNullOrWhiteSpace(Name);
  }
}
