/*
 * Defines the XML task that applies a list of shifts to one piece of equipment within a start and
 * end range. XmlSerializer reads and writes it as an applyScheduleShiftsToEquipment root in the
 * task namespace, while each shift item is placed in the catalog namespace.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("applyScheduleShiftsToEquipment", Namespace = Namespaces.TASK)]
    public class ApplyScheduleShiftsToEquipmentTaskXml : XmlTaskBase
    {
        [XmlElement("equipment")]
        public EquipmentXml Equipment { get; set; }

        [XmlArray("shifts")]
        [XmlArrayItem("shift", typeof(WorkScheduleTemplateShiftXml), Namespace = Lanlafen.DORSANEX.Catalog.Namespaces.CATALOG)]
        public WorkScheduleTemplateShiftXml[] Shifts { get; set; }

        [XmlAttribute("start")]
        public string StartString { get; set; }

        [XmlAttribute("end")]
        public string EndString { get; set; }

        /// <summary>
        /// Start is excluded from serialization and stores nothing itself. Each get parses
        /// StartString again through XmlDateTimeOffsetHelper and casts the result, and each set
        /// overwrites StartString, so the start attribute is the only state kept.
        /// </summary>
        [XmlIgnore]
        public XmlDateTimeOffset Start
        {
            get { return (XmlDateTimeOffset)XmlDateTimeOffsetHelper.Deserialize(StartString); }
            set { StartString = XmlDateTimeOffsetHelper.Serialize(value);}
        }

        /// <summary>
        /// End works the same way over EndString and the end attribute.
        /// </summary>
        [XmlIgnore]
        public XmlDateTimeOffset End
        {
            get { return (XmlDateTimeOffset)XmlDateTimeOffsetHelper.Deserialize(EndString); }
            set { EndString = XmlDateTimeOffsetHelper.Serialize(value);}
        }
    }
}
