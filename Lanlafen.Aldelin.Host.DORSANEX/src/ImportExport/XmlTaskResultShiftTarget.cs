/*
 * Describes one shift-target task result for XML exchange. Unlike the order results, every
 * property is written as a child element, including the start and end of the shift as
 * DateTimeOffset values.
 */
using System;
using System.Xml.Serialization;

using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{

    /// <summary>
    /// Child elements follow declaration order when written, so reordering these properties changes
    /// the element order in the output.
    /// </summary>
    [XmlType("taskResultShiftTarget")]
    public class XmlTaskResultShiftTarget : XmlTaskResultBase
    {
        [XmlElement("id")]
        public long Id { get; set; }

        [XmlElement("externalIdentifier")]
        public string ExternalIdentifier { get; set; }

        [XmlElement("personnelNumber")]
        public string PersonnelNumber { get; set; }

        [XmlElement("startDate")]
        public DateTimeOffset StartDate { get; set; }

        [XmlElement("endDate")]
        public DateTimeOffset EndDate { get; set; }
    }
}
