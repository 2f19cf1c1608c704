using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Equipment export file.
    /// </summary>
    [XmlType("equipment")]
    public class XmlExportEquipment
    {
        /// <summary>
        /// Equipment name.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Inventory number.
        /// </summary>
        [XmlAttribute("inventoryNumber")]
        public string InventoryNumber { get; set; }

        /// <summary>
        /// Unit path.
        /// </summary>
        [XmlAttribute("path")]
        public string Path { get; set; }
    }
}
