/*
 * Links an NC-program operation to a control program by name, and to either one piece of equipment
 * or an equipment group.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("controlProgram")]
  public class XmlTechnologyProgramAssociation
  {
    [XmlAttribute("controlProgramName")]
    public string ControlProgramName
    {
      get;
      set;
    }

    /// <summary>
    /// The element name, equipment or equipmentGroup, decides which subtype is created and which
    /// name is written.
    /// </summary>
    [XmlElement("equipment", typeof(EquipmentImportXml))]
    [XmlElement("equipmentGroup", typeof(EquipmentGroupImportXml))]
    public EquipmentBaseImportXml Equipment
    {
      get;
      set;
    }

    /// <summary>
    /// A group takes precedence: when the stage equipment has a group, an EquipmentGroupImportXml
    /// is built and its Equipment value is not used.
    /// </summary>
    private EquipmentBaseImportXml GetEquipmentBase(TechnologyStageEquipment technologyStageEquipment)
    {
      if (technologyStageEquipment.Group is not null)
        return new EquipmentGroupImportXml(technologyStageEquipment.Group);

      return new EquipmentImportXml(technologyStageEquipment.Equipment);
    }
    
    /// <summary>
    /// The parameterless constructor required by XmlSerializer.
    /// </summary>
    public XmlTechnologyProgramAssociation()
    {
    }

    public XmlTechnologyProgramAssociation(NCProgramEquipmentTechnologyOperationAssociation association)
    {
      // Null when the association has no control program version, and the serializer then omits
      // the attribute.
      ControlProgramName = association.VersionOfControlProgram?.ControlProgram.Name;
      Equipment = GetEquipmentBase(association.TechnologyStageEquipment);
    }
  }
}
