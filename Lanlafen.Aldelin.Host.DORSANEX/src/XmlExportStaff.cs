/*
 * XML shape of a staff member, matching the operator layout: the personnel number and name parts
 * are attributes, and Patronymic is written as middle-name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Xml.Serialization;

[XmlType("staff")]
public class XmlExportStaff
{
  private static XmlExportStaff empty;

  /// <summary>
  /// Created on first read and shared afterwards; its setters are public, so changes are seen by
  /// every caller.
  /// </summary>
  public static XmlExportStaff Empty
  {
    get { return empty ?? (empty = new XmlExportStaff()); }
  }

  [XmlAttribute("personnelNumber")]
  public string PersonnelNumber { get; set; }

  [XmlAttribute("name")]
  public string Name { get; set; }

  [XmlAttribute("surname")]
  public string Surname { get; set; }

  [XmlAttribute("middle-name")]
  public string Patronymic { get; set; }
}
