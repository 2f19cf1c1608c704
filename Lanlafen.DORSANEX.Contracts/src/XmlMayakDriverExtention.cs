/*
 * XML shape of the "mayak" driver extension element, with values held as attributes: the server IP
 * the device should use, a timeout, credentials, a config folder, an invite name and a prompt
 * symbol.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("mayak")]
  public class XmlMayakDriverExtention
  {
    #region Properties

    /// <summary>Why? Mayak device does not support 0.0.0.0</summary>
    [XmlAttribute("dorsanexIpAddress")]
    public string DorsanexIpAddress { get; set; }

    /// <summary>
    /// If the timeout attribute is absent, the int is left at 0.
    /// </summary>
    [XmlAttribute("timeout")]
    public int Timeout
    {
      get;
      set;
    }

    [XmlAttribute("login")]
    public string Login { get; set; }

    [XmlAttribute("password")]
    public string Password { get; set; }

    [XmlAttribute("configLocation")]
    public string ConfigLocation { get; set; }

    [XmlAttribute("inviteName")]
    public string InviteName { get; set; }

    [XmlAttribute("promtSymbol")]
    public string PromtSymbol { get; set; }

    #endregion

  }
}
