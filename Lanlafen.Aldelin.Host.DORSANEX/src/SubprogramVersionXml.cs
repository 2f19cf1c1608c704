/*
 * Describes one subprogram version as the version element, with status, number, description and
 * file attributes plus inherited extra fields. FileName, FilePath and FileEncoding come from XML,
 * while FileBody is never serialized. SubprogramWithVersionTaskBaseXml hands this object to
 * FileContainerInitializer during its Initialize.
 */
using DORSANEX.Core.ImportExport;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("version")]
  public class SubprogramVersionXml : ExtraFieldContainerXml, IFileContainerXml
  {
    [XmlAttribute("status")]
    public Status Status
    {
      get;
      set;
    }

    [XmlAttribute("number")]
    public int Number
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

    [XmlAttribute("fileName")]
    public string FileName
    {
      get;
      set;
    }

    [XmlAttribute("filePath")]
    public string FilePath
    {
      get;
      set;
    }

    [XmlAttribute("fileEncoding")]
    public string FileEncoding
    {
      get;
      set;
    }

    /// <summary>
    /// Excluded from XML, and starts as an empty array rather than null until something assigns it.
    /// </summary>
    [XmlIgnore]
    public byte[] FileBody
    {
      get;
      set;
    } = [];
  }
}
