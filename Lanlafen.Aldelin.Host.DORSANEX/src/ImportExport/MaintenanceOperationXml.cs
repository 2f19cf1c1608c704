/*
 * Maintenance kind of operation for XML import and export, adding a maintenance type and a
 * free-text reason as attributes to the shared operation fields.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    [XmlType("maintenanceOperation", Namespace = "http://x-tensive.com/dorsanex/schedule")]
    public class MaintenanceOperationXml : OperationXml
    {
        [XmlAttribute("type")]
        public MaintenanceTypeXml Type { get; set; }

        [XmlAttribute("reason")]
        public string Reason { get; set; }
    }
}
