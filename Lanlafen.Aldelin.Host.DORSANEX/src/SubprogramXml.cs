/*
 * Describes a subprogram as the subprogram element. Its name, processing type, program type,
 * category and comment are all kept as plain strings, with extra fields inherited from
 * ExtraFieldContainerXml.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("subprogram")]
  public sealed class SubprogramXml : ExtraFieldContainerXml
  {
    [XmlAttribute("name")]
    public string Name
    {
      get;
      set;
    }

    [XmlAttribute("processingType")]
    public string ProcessingType
    {
      get;
      set;
    }

    [XmlAttribute("programType")]
    public string ProgramType
    {
      get;
      set;
    }

    [XmlAttribute("category")]
    public string Category
    {
      get;
      set;
    }

    [XmlAttribute("comment")]
    public string Comment
    {
      get;
      set;
    }
  }
}
