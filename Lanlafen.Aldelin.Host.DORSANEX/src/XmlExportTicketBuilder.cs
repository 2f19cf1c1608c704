/*
 * Turns an export request into the XML root object by choosing the data-provider method that
 * matches the request's runtime type and wrapping that method's result. The root's XmlElement
 * attributes name the element after the result's class, so the chosen method decides which element
 * gets written.
 */
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using @this = XmlExportTicketBuilder;

    /// <summary>
    /// <see cref="ITicketExportBuilder"/> implementation.
    /// </summary>
    public class XmlExportTicketBuilder : ITicketExportBuilder
    {
        /// <summary>
        /// Supplies the XML object for each request kind; the builder itself does no lookups.
        /// </summary>
        private readonly IXmlExportTicketDataProvider dataProvider;

        /// <inheritdoc/>
        public XmlExportTicketRoot Build(TicketExportRequestBase request)
        {
            XmlTicketExportBase result = null;
            // Each case matches one concrete request class. A request type that is not listed
            // leaves result null, which gives a root whose TicketExport is null.
            switch (request)
            {
                case TicketCreatedExportRequest createdRequest:
                    result = dataProvider.GetCreate(createdRequest);
                    break;

                case TicketAssignedExportRequest assignedRequest:
                    result = dataProvider.GetAssign(assignedRequest);
                    break;

                case TicketAssignAcceptedExportRequest assignAcceptedRequest:
                    result = dataProvider.GetAssignAccept(assignAcceptedRequest);
                    break;

                case TicketAssignRefusedExportRequest assignRefusedRequest:
                    result = dataProvider.GetAssignRefuse(assignRefusedRequest);
                    break;

                case TicketStartedExportRequest startedRequest:
                    result = dataProvider.GetStart(startedRequest);
                    break;

                case TicketCompletedExportRequest completedRequest:
                    result = dataProvider.GetComplete(completedRequest);
                    break;

                case TicketCompleteAcceptedExportRequest completeAcceptedRequest:
                    result = dataProvider.GetCompleteAccept(completeAcceptedRequest);
                    break;

                case TicketCompleteRefusedExportRequest completeRefusedRequest:
                    result = dataProvider.GetCompleteRefuse(completeRefusedRequest);
                    break;

                case TicketCancelledExportRequest cancelledRequest:
                    result = dataProvider.GetCancel(cancelledRequest);
                    break;
            }
            // Example: a TicketStartedExportRequest yields an XmlExportTicketStarted, which is
            // serialized under the root as a ticketStarted element.
            return new XmlExportTicketRoot{TicketExport = result};
        }

        public XmlExportTicketBuilder(IXmlExportTicketDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
        }
    }
}
