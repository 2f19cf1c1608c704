/*
 * Describes one technology stage: identifier, name, description, operations, the equipment or
 * groups it uses, and media files. The operations array maps each element name to an operation
 * subtype. Order and MediaFilesBody are not read from XML.
 */
using DORSANEX.Core.ImportExport;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("stage")]
  public class XmlTechnologyStage : IMediaFilesContainerXml
  {
    [XmlAttribute("identifier")]
    public string ExternalIdentifier
    {
      get;
      set;
    }

    [XmlAttribute("name")]
    public string Name
    {
      get;
      set;
    }

    [XmlAttribute("description")]
    public string Description
    {
      get;
      set;
    }

    /// <summary>
    /// The 1-based position among the technology's stages, set during task Initialize.
    /// </summary>
    [XmlIgnore]
    public int Order
    {
      get;
      set;
    }

    /// <summary>
    /// The element names text, dataInput, qualityControl and ncProgram choose the subtype. Document
    /// order is kept and later numbered.
    /// </summary>
    [XmlArray("operations")]
    [XmlArrayItem("text", typeof(XmlTextTechnologyOperation))]
    [XmlArrayItem("dataInput", typeof(XmlDataInputTechnologyOperation))]
    [XmlArrayItem("qualityControl", typeof(XmlQualityControlTechnologyOperation))]
    [XmlArrayItem("ncProgram", typeof(XmlNcProgramTechnologyOperation))]
    public XmlTechnologyOperation[] Operations
    {
      get;
      set;
    } = [];

    /// <summary>
    /// Items may mix single equipment and equipment groups; the list is empty, not null, when
    /// absent.
    /// </summary>
    [XmlArray("equipments")]
    [XmlArrayItem("equipment", typeof(EquipmentImportXml))]
    [XmlArrayItem("equipmentGroup", typeof(EquipmentGroupImportXml))]
    public EquipmentBaseImportXml[] Equipments
    {
      get;
      set;
    } = [];

    /// <summary>
    /// Path items live in the common namespace.
    /// </summary>
    [XmlArray("mediaFiles")]
    [XmlArrayItem("filePath", Namespace = "http://x-tensive.com/dorsanex/common")]
    public string[] MediaFiles
    {
      get;
      set;
    } = [];

    /// <summary>
    /// Ignored by the serializer, and starts as an empty dictionary.
    /// </summary>
    [XmlIgnore]
    public Dictionary<string, byte[]> MediaFilesBody
    {
      get;
      set;
    } = [];
  }
}
