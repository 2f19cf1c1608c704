namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML результата выполнения задачи DORSANEX
/// </summary>
[XmlType("taskResultMaintenanceOperation")]
public class XmlTaskResultMaintenanceOperation : XmlTaskResultOperation
{
    /// <summary>
    /// Причина TO-ремонта
    /// </summary>
    [XmlAttribute("reason")]
    public string Reason { get; set; }

    /// <summary>
    /// Тип технического обслуживания
    /// </summary>
    [XmlAttribute("maintenanceType")]
    public MaintenanceTypeXml Type { get; set; } = MaintenanceTypeXml.Planned;
}
