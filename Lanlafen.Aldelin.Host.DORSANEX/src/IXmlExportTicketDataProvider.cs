/*
 * Maps ticket workflow event requests to XML export models, one method for each workflow step,
 * where each method takes its own request type and returns its own export type.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IXmlExportTicketDataProvider
{
	XmlExportTicketCreated GetCreate(TicketCreatedExportRequest request);

	XmlExportTicketAssigned GetAssign(TicketAssignedExportRequest ticketAssignedExportRequest);

	XmlExportTicketAssignAccepted GetAssignAccept(TicketAssignAcceptedExportRequest ticketAssignAcceptedExportRequest);

	/// <summary>
	/// Refusal requests map to export types named Rejected, so the export names differ from the
	/// request names.
	/// </summary>
	XmlExportTicketAssignRejected GetAssignRefuse(TicketAssignRefusedExportRequest ticketAssignRefusedExportRequest);

	XmlExportTicketStarted GetStart(TicketStartedExportRequest ticketStartedExportRequest);

	XmlExportTicketCompleted GetComplete(TicketCompletedExportRequest request);

	XmlExportTicketCompleteAccepted GetCompleteAccept(TicketCompleteAcceptedExportRequest request);

	XmlExportTicketCompleteRejected GetCompleteRefuse(TicketCompleteRefusedExportRequest request);

	XmlExportTicketCancelled GetCancel(TicketCancelledExportRequest request);
}
