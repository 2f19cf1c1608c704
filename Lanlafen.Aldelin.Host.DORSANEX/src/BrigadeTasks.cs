/*
 * Defines the XML shapes for brigade import tasks: two task roots that carry a full brigade
 * element, and one that removes a brigade by its name attribute. The brigade element nests a
 * brigadier and a list of employees. Each person is a small wrapper holding only a personnel
 * number attribute, so people are referenced by number rather than embedded.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createBrigade", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateBrigadeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Brigade.
    /// </summary>
    [XmlElement("brigade")]
    public BrigadeXml Brigade { get; set; }
  }

  [XmlRoot("createOrUpdateBrigade", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdateBrigadeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Brigade.
    /// </summary>
    [XmlElement("brigade")]
    public BrigadeXml Brigade { get; set; }
  }

  /// <summary>
  /// Обертка для класса Brigade.
  /// </summary>
  [XmlType("brigade", Namespace = "http://x-tensive.com/dorsanex/catalog")]
  public class BrigadeXml : ExtraFieldContainerXml
  {
    /// <summary>
    /// Brigade code.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }

    /// <summary>
    /// Serialized as a child element, not an attribute, so the brigadier's personnel number sits on
    /// its own nested element.
    /// </summary>
    [XmlElement("brigadier")]
    public StaffPersonnelNumberXml Brigadier { get; set; }

    /// <summary>
    /// XmlArray produces an "employees" wrapper element whose children are each named "employe",
    /// and each child carries one personnel number.
    /// </summary>
    [XmlArray("employees")]
    [XmlArrayItem("employe")]
    public StaffPersonnelNumberXml[] Employees { get; set; }
  }

  /// <summary>
  /// Wrapper for BrigadeStaffPersonnelNumber class.
  /// </summary>
  [XmlType("staffPersonnelNumber", Namespace = "http://x-tensive.com/dorsanex/catalog")]
  public class StaffPersonnelNumberXml
  {
    /// <summary>
    /// Personnel number.
    /// </summary>
    [XmlAttribute("personnelNumber")]
    public string PersonnelNumber { get; set; }
  }

  /// <summary>
  /// Removal carries only the name attribute and no brigade element, so the name alone identifies
  /// the brigade to remove.
  /// </summary>
  [XmlRoot("removeBrigade", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class RemoveBrigadeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Brigade code.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  }
}
