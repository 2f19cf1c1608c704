/*
 * Settings for an import log entry: server, driver identity, configuration origin, knowledge base
 * file type and name, target equipment and department. EquipmentId may be absent.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class ImportLogSettingsModel
{
    public long ServerId { get; set; }
    public Guid DriverIdentifier { get; set; }
    public DriverConfigurationType DriverConfigurationType { get; set; }
    public DriverKnowledgeBaseType FileType { get; set; }
    public string DriverKnowledgeBaseName { get; set; }
    public string EquipmentName { get; set; }
    public long DepartmentId { get; set; }
    public long? EquipmentId { get; set; }
}
