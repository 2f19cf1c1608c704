/*
 * Holds the XML shapes for defining work schedule templates. Two task roots, one for
 * create-or-update and one for create only, each carry a template element. The file also defines
 * the schedule owner reference and the shift and break items, which the apply-shifts tasks reuse.
 * Shift and break times are kept as time-of-day strings and are exposed through typed XmlTimeSpan
 * accessors.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The two task classes have the same body and differ only in the root element name, which is
    /// what tells the two operations apart.
    /// </summary>
    [XmlRoot("createOrUpdateWorkScheduleTemplate", Namespace = Namespaces.TASK)]
    public class CreateOrUpdateWorkScheduleTemplateTaskXml : XmlTaskBase
    {
        [XmlElement("template")]
        public WorkScheduleTemplateXml Template { get; set; }
    }

    [XmlRoot("createWorkScheduleTemplate", Namespace = Namespaces.TASK)]
    public class CreateWorkScheduleTemplateTaskXml : XmlTaskBase
    {
        [XmlElement("template")]
        public WorkScheduleTemplateXml Template { get; set; }
    }
    /// <summary>
    /// The XmlType has no namespace, unlike the shift and break types below, so this type's name is
    /// not placed in the catalog namespace.
    /// </summary>
    [XmlType("workScheduleOwner")]
    public class WorkScheduleOwnerXml
    {
        [XmlAttribute("path")]
        public string Path { get; set; }
    }
    [XmlType("workScheduleShiftBreak", Namespace = Lanlafen.DORSANEX.Catalog.Namespaces.CATALOG)]
    public class WorkScheduleTemplateShiftBreakXml
    {
        [XmlAttribute("break")]
        public string Break { get; set; }

        [XmlAttribute("start")]
        public string StartString { get; set; }

        [XmlAttribute("end")]
        public string EndString { get; set; }

        /// <summary>
        /// Break times use XmlTimeSpanHelper rather than the date-time-offset helper, so they are
        /// offsets within a day, not absolute instants. Each get parses StartString anew.
        /// </summary>
        [XmlIgnore]
        public XmlTimeSpan Start
        {
            get { return (XmlTimeSpan)XmlTimeSpanHelper.Deserialize(StartString); }
            set { StartString = XmlTimeSpanHelper.Serialize(value); }
        }

        [XmlIgnore]
        public XmlTimeSpan End
        {
            get { return (XmlTimeSpan)XmlTimeSpanHelper.Deserialize(EndString); }
            set { EndString = XmlTimeSpanHelper.Serialize(value); }
        }
    }

    /// <summary>
    /// A shift is named by its shift attribute and spans Start to End, using the same string-backed
    /// XmlTimeSpan pattern as breaks.
    /// </summary>
    [XmlType("workScheduleShift", Namespace = Lanlafen.DORSANEX.Catalog.Namespaces.CATALOG)]
    public class WorkScheduleTemplateShiftXml
    {
        [XmlAttribute("shift")]
        public string Shift { get; set; }

        [XmlAttribute("start")]
        public string StartString { get; set; }

        [XmlAttribute("end")]
        public string EndString { get; set; }

        [XmlIgnore]
        public XmlTimeSpan Start
        {
            get { return (XmlTimeSpan)XmlTimeSpanHelper.Deserialize(StartString); }
            set { StartString = XmlTimeSpanHelper.Serialize(value); }
        }

        [XmlIgnore]
        public XmlTimeSpan End
        {
            get { return (XmlTimeSpan)XmlTimeSpanHelper.Deserialize(EndString); }
            set { EndString = XmlTimeSpanHelper.Serialize(value); }
        }

        /// <summary>
        /// Breaks starts as an empty array, so deserializing a shift that has no breaks element
        /// leaves an empty array rather than null. On output, an empty array still writes an empty
        /// breaks element.
        /// </summary>
        [XmlArray("breaks")]
        [XmlArrayItem("break", typeof(WorkScheduleTemplateShiftBreakXml), Namespace = Lanlafen.DORSANEX.Catalog.Namespaces.CATALOG)]
        public WorkScheduleTemplateShiftBreakXml[] Breaks { get; set; } = [];
    }
}
