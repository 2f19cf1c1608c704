/*
 * Defines the XML task that applies a list of shifts to the schedule of an owner named by path,
 * within a start and end range. The shape matches the equipment variant except that a
 * scheduleOwner element replaces the equipment element.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("applyScheduleShiftsToSchedule", Namespace = Namespaces.TASK)]
    public class ApplyScheduleShiftsToScheduleTaskXml : XmlTaskBase
    {
        /// <summary>
        /// Owner is written as a scheduleOwner element whose only content is the path attribute of
        /// WorkScheduleOwnerXml.
        /// </summary>
        [XmlElement("scheduleOwner")]
        public WorkScheduleOwnerXml Owner { get; set; }

        [XmlArray("shifts")]
        [XmlArrayItem("shift", typeof(WorkScheduleTemplateShiftXml), Namespace = Lanlafen.DORSANEX.Catalog.Namespaces.CATALOG)]
        public WorkScheduleTemplateShiftXml[] Shifts { get; set; }

        [XmlAttribute("start")]
        public string StartString { get; set; }

        [XmlAttribute("end")]
        public string EndString { get; set; }

        /// <summary>
        /// The typed Start and End accessors convert to and from the start and end attribute
        /// strings on every call, so reading either one parses the stored string each time.
        /// </summary>
        [XmlIgnore]
        public XmlDateTimeOffset Start
        {
            get { return (XmlDateTimeOffset)XmlDateTimeOffsetHelper.Deserialize(StartString); }
            set { StartString = XmlDateTimeOffsetHelper.Serialize(value);}
        }

        [XmlIgnore]
        public XmlDateTimeOffset End
        {
            get { return (XmlDateTimeOffset)XmlDateTimeOffsetHelper.Deserialize(EndString); }
            set { EndString = XmlDateTimeOffsetHelper.Serialize(value);}
        }
    }
}
