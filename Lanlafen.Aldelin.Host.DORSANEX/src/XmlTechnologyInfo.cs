/*
 * XML shape of a technology header element: identifier and name attributes, a description, a
 * nested producible item, plus whatever ExtraFieldContainerXml adds.
 */
using DORSANEX.Core.ImportExport;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Technology header only, without stages, state, dates or media.
  /// </summary>
  [XmlType("technologyInfo", Namespace = "http://x-tensive.com/dorsanex/technology")]
  public class XmlTechnologyInfo : ExtraFieldContainerXml
  {
    [XmlAttribute("identifier")]
    public string ExternalIdentifier {
      get;
      set;
    }

    [XmlAttribute("name")]
    public string Name {
      get;
      set;
    }

    /// <summary>
    /// Has no initializer, so unlike XmlTechnology.Description, a missing attribute leaves null
    /// here rather than empty text.
    /// </summary>
    [XmlAttribute("description")]
    public string Description {
      get;
      set;
    }

    [XmlElement("producibleItem")]
    public XmlTechnologyProducibleItem ProducibleItem {
      get;
      set;
    }
  }
}
