/*
 * Adapts CommonExportService to ticket requests by pairing the ticket serializer, ticket sender
 * and builder executor with a ticket-specific schema check, while the base class drives the export
 * flow.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TicketExportService
    : CommonExportService<TicketExportRequestBase, XmlExportTicketRoot>,
        ITicketExportService
{
    /// <summary>
    /// Each call creates a new validator and passes its result for this XML string to EnsureValid.
    /// </summary>
    protected override void Validate(string xml) =>
        new XmlExportTicketValidator(localizer).Validate(xml)
            .EnsureValid();

    public TicketExportService(
        global::DORSANEX.Core.ImportExport.IXmlSerializer<XmlExportTicketRoot> xmlSerializer,
        IPerformanceCounterService performanceCounterService,
        ITicketExportSender sender,
        IInScopeExecutor<IExportBuilder<TicketExportRequestBase, XmlExportTicketRoot>> xmlBuilder,
        ILogger<ITicketExportService> logger,
        IntegrationSettings settings,
        ILocalizationService localizer)
        : base(xmlSerializer, sender, xmlBuilder, settings, logger, localizer)
    {
    }
}
