/*
 * XML shape of the "baltSystem" driver extension element, with every value held as an attribute:
 * host, credentials, a monitored folder and a log retention count.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("baltSystem")]
  public class XmlBaltSystemDriverExtention
  {
    #region Properties

    [XmlAttribute("host")]
    public string Host { get; set; }

    [XmlAttribute("username")]
    public string Username { get; set; }

    [XmlAttribute("password")]
    public string Password { get; set; }

    [XmlAttribute("monitoringFolder")]
    public string MonitoringFolder { get; set; }

    [XmlAttribute("logRetentionFiles")]
    public int LogRetentionFiles { get; set; }

    #endregion

  }
}
