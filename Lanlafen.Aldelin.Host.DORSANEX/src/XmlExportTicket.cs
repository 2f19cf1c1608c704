using System.Xml.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// A ticket type export file.
    /// </summary>
    [XmlType("ticket-type")]
    public class XmlExportTicketType
    {
        /// <summary>
        /// A ticket type id.
        /// </summary>
        [XmlAttribute("id")]
        public long Id { get; set; }
        
        /// <summary>
        /// A ticket type name.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
    
    /// <summary>
    /// A job state export file.
    /// </summary>
    [XmlType("jobState")]
    public class XmlExportJobState
    {
        /// <summary>
        /// A job id.
        /// </summary>
        [XmlAttribute("job-id")]
        public long Id { get; set; }
        
        /// <summary>
        /// A work center id.
        /// </summary>
        [XmlAttribute("workcenter-id")]
        public long WorkCenterId { get; set; }
        
        /// <summary>
        /// A job status.
        /// </summary>
        [XmlAttribute("job-status")]
        public JobStatus JobStatus { get; set; }
        
        /// <summary>
        /// A job secondary status.
        /// </summary>
        [XmlAttribute("job-secondary-status")]
        public SecondaryJobStatus SecondaryJobStatus { get; set; }
        
        /// <summary>
        /// A job production type.
        /// </summary>
        [XmlAttribute("production-type")]
        public ProductionType ProductionType { get; set; }
    }

    /// <summary>
    /// A ticket assign accepted export file.
    /// </summary>
    [XmlType("ticketAssignAccepted")]
    public class XmlExportTicketAssignAccepted :
        XmlTicketExportBase
    {
        /// <summary>
        /// A user, who accepted assign ticket.
        /// </summary>
        [XmlElement("accepted-by")]
        public XmlExportStaff AcceptedBy { get; set; }
    }

    /// <summary>
    /// A ticket assigned export file.
    /// </summary>
    [XmlType("ticketAssigned")]
    public class XmlExportTicketAssigned :
        XmlTicketExportBase
    {
        /// <summary>
        /// A user, assigned to perform the ticket.
        /// </summary>
        [XmlElement("assigned-to")]
        public XmlExportStaff Executor { get; set; }
        
        /// <summary>
        /// A user, who assigned the ticket.
        /// </summary>
        [XmlElement("assigned-by")]
        public XmlExportStaff Author { get; set; }
    }

    /// <summary>
    /// A ticket assign rejected export file.
    /// </summary>
    [XmlType("ticketAssignRejected")]
    public class XmlExportTicketAssignRejected :
        XmlTicketExportBase
    {
        /// <summary>
        /// A user, who  rejected assign ticket.
        /// </summary>
        [XmlElement("rejected-by")]
        public XmlExportStaff RefusedBy { get; set; }
        
        /// <summary>
        /// A reject message.
        /// </summary>
        [XmlAttribute("message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// A ticket cancelled export file.
    /// </summary>
    [XmlType("ticketCancelled")]
    public class XmlExportTicketCancelled :
        XmlTicketExportBase
    {
        /// <summary>
        /// A user, who cancelled the ticket.
        /// </summary>
        [XmlElement("cancelled-by")]
        public XmlExportStaff CancelledBy { get; set; }
        
        /// <summary>
        /// A cancel message.
        /// </summary>
        [XmlAttribute("message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// A ticket complete accepted export file.
    /// </summary>
    [XmlType("ticketCompleteAccepted")]
    public class XmlExportTicketCompleteAccepted :
        XmlTicketExportBase
    {
        /// <summary>
        /// A user, who accepted completeness the ticket.
        /// </summary>
        [XmlElement("accepted-by")]
        public XmlExportStaff AcceptedBy { get; set; }
    }

    /// <summary>
    /// A ticket completed export file.
    /// </summary>
    [XmlType("ticketCompleted")]
    public class XmlExportTicketCompleted :
        XmlTicketExportBase
    {
        /// <summary>
        /// A user, who completed the ticket.
        /// </summary>
        [XmlElement("completed-by")]
        public XmlExportStaff CompletedBy { get; set; }
    }

    /// <summary>
    /// A ticket complete rejected export file.
    /// </summary>
    [XmlType("ticketCompleteRejected")]
    public class XmlExportTicketCompleteRejected :
        XmlTicketExportBase
    {
        /// <summary>
        /// A user, who refused completeness ticket.
        /// </summary>
        [XmlElement("rejected-by")]
        public XmlExportStaff RefusedBy { get; set; }
        
        /// <summary>
        /// A refuse message.
        /// </summary>
        [XmlAttribute("message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// A ticket created export file.
    /// </summary>
    [XmlType("ticketCreated")]
    public class XmlExportTicketCreated :
        XmlTicketExportBase
    {
        /// <summary>
        /// A ticket type.
        /// </summary>
        [XmlElement("ticket-type")]
        public XmlExportTicketType Type { get; set; }
        
        /// <summary>
        /// A user, who created the ticket.
        /// </summary>
        [XmlElement("author")]
        public XmlExportStaff Author { get; set; }
        
        /// <summary>
        /// A ticket message.
        /// </summary>
        [XmlAttribute("message")]
        public string Message { get; set; }
        
        /// <summary>
        /// An equipment active jobs.
        /// </summary>
        [XmlArray("active-jobs")]
        [XmlArrayItem("active-job")]
        public XmlExportJobState[] ActiveJobs { get; set; }
    }

    /// <summary>
    /// A ticket export file.
    /// </summary>
    [XmlRoot("root", Namespace = "http://vendor.example/dorsanex/ticket-export")]
    public class XmlExportTicketRoot
    {
        /// <summary>
        /// The element name tells which step type the message holds; each subclass must be listed
        /// both here and in XmlInclude on the base class, or serialization fails.
        /// </summary>
        [XmlElement("ticketCreated", typeof(XmlExportTicketCreated))]
        [XmlElement("ticketAssigned", typeof(XmlExportTicketAssigned))]
        [XmlElement("ticketAssignAccepted", typeof(XmlExportTicketAssignAccepted))]
        [XmlElement("ticketAssignRejected", typeof(XmlExportTicketAssignRejected))]
        [XmlElement("ticketStarted", typeof(XmlExportTicketStarted))]
        [XmlElement("ticketCompleted", typeof(XmlExportTicketCompleted))]
        [XmlElement("ticketCompleteAccepted", typeof(XmlExportTicketCompleteAccepted))]
        [XmlElement("ticketCompleteRejected", typeof(XmlExportTicketCompleteRejected))]
        [XmlElement("ticketCancelled", typeof(XmlExportTicketCancelled))]
        public XmlTicketExportBase TicketExport { get; set; }
    }

    /// <summary>
    /// A ticket started export file.
    /// </summary>
    [XmlType("ticketStarted")]
    public class XmlExportTicketStarted :
        XmlTicketExportBase
    {
        /// <summary>
        /// A user, who started the ticket.
        /// </summary>
        [XmlElement("started-by")]
        public XmlExportStaff StartedBy { get; set; }
    }
}
