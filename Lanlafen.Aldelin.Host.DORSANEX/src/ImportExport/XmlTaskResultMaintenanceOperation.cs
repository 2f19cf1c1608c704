/*
 * Maintenance-operation result that adds a reason attribute and a maintenance type attribute,
 * which is Planned unless set otherwise.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlType("taskResultMaintenanceOperation")]
public class XmlTaskResultMaintenanceOperation : XmlTaskResultOperation
{
	[XmlAttribute("reason")]
	public string? Reason { get; set; }

	[XmlAttribute("maintenanceType")]
	public MaintenanceTypeXml Type { get; set; } = MaintenanceTypeXml.Planned;
}
