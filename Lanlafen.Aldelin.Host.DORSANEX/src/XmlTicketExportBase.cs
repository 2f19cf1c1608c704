/*
 * Holds the fields shared by every ticket export element: the ticket id attribute, the equipment
 * element and the timestamp. XmlInclude lists the nine derived classes so that XmlSerializer can
 * handle them wherever the declared type is this base class, as in
 * XmlExportTicketRoot.TicketExport.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Ticket export file base class.
    /// </summary>
    [XmlType]
    [XmlInclude(typeof(XmlExportTicketCreated))]
    [XmlInclude(typeof(XmlExportTicketAssigned))]
    [XmlInclude(typeof(XmlExportTicketAssignAccepted))]
    [XmlInclude(typeof(XmlExportTicketAssignRejected))]
    [XmlInclude(typeof(XmlExportTicketStarted))]
    [XmlInclude(typeof(XmlExportTicketCompleted))]
    [XmlInclude(typeof(XmlExportTicketCompleteAccepted))]
    [XmlInclude(typeof(XmlExportTicketCompleteRejected))]
    [XmlInclude(typeof(XmlExportTicketCancelled))]
    public class XmlTicketExportBase
    {
        /// <summary>
        /// A ticket id.
        /// </summary>
        [XmlAttribute("ticketId")]
        public long TicketId { get; set; }
        
        /// <summary>
        /// An equipment.
        /// </summary>
        [XmlElement("equipment")]
        public XmlExportEquipment Equipment { get; set; }
        
        /// <summary>
        /// An event timestamp string value.
        /// </summary>
        [XmlAttribute("timestamp")]
        public string TimestampStr { get; set; }
        
        /// <summary>
        /// An event timestamp.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset Timestamp
        {
            // The timestamp is stored only in TimestampStr, which is what the serializer writes.
            // This property converts through XmlDateTimeOffsetHelper on each get and set, and
            // XmlIgnore keeps it from being written a second time.
            get => XmlDateTimeOffsetHelper.Deserialize(TimestampStr);
            set => TimestampStr = XmlDateTimeOffsetHelper.Serialize(value);
        }
    }
}
