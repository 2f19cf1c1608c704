/*
 * One schedule target: an operation identifier, a quantity and a date range. The dates travel as
 * string attributes, and typed DateTimeOffset views convert them on each access.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("target", Namespace = XmlNamespaces.Schedule)]
    public class TargetXml
    {
        [XmlAttribute("operationIdentifier")]
        public string OperationIdentifier { get; set; }

        /// <summary>
        /// The serializer reads and writes only this string; StartDate and EndDate are ignored by
        /// it.
        /// </summary>
        [XmlAttribute("startDate")]
        public string StartDateInternal { get; set; }

        [XmlAttribute("endDate")]
        public string EndDateInternal { get; set; }

        [XmlAttribute("quantity")]
        public decimal Quantity { get; set; }

        [XmlIgnore]
        public DateTimeOffset StartDate {
            // Converted again on every get, with nothing cached; setting StartDate overwrites
            // StartDateInternal.
            get => XmlDateTimeOffsetHelper.Deserialize(StartDateInternal);
            set => StartDateInternal = XmlDateTimeOffsetHelper.Serialize(value);
        }

        [XmlIgnore]
        public DateTimeOffset EndDate {
            get => XmlDateTimeOffsetHelper.Deserialize(EndDateInternal);
            set => EndDateInternal = XmlDateTimeOffsetHelper.Serialize(value);
        }
    }
}
