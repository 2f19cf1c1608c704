/*
 * Defines the XML task that applies a schedule template, referenced by its name, to one piece of
 * equipment for a start and end range. The template is not embedded here: only its name travels,
 * as the scheduleTemplateName attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("applyScheduleTemplateToEquipment", Namespace = Namespaces.TASK)]
    public class ApplyScheduleTemplateToEquipmentTaskXml: XmlTaskBase
    {
        [XmlElement("equipment")]
        public EquipmentXml Equipment { get; set; }
        
        [XmlAttribute("scheduleTemplateName")]
        public string TemplateName { get; set; }
        
        [XmlAttribute("start")]
        public string StartString { get; set; }

        [XmlAttribute("end")]
        public string EndString { get; set; }
        
        /// <summary>
        /// Start and End hold no value of their own. Each get deserializes the matching attribute
        /// string and each set serializes into it, so changes to StartString or EndString appear at
        /// once through these properties.
        /// </summary>
        [XmlIgnore]
        public XmlDateTimeOffset Start
        {
            get { return (XmlDateTimeOffset)XmlDateTimeOffsetHelper.Deserialize(StartString); }
            set { StartString = XmlDateTimeOffsetHelper.Serialize(value); }
        }

        [XmlIgnore]
        public XmlDateTimeOffset End
        {
            get { return (XmlDateTimeOffset)XmlDateTimeOffsetHelper.Deserialize(EndString); }
            set { EndString = XmlDateTimeOffsetHelper.Serialize(value); }
        }
    }
}
