/*
 * Validates ticket export XML against the embedded TicketExport schema resource, using the same
 * namespace that is set on XmlExportTicketRoot's XmlRoot attribute.
 */
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class XmlExportTicketValidator : XmlValidatorBase<XmlExportTicketValidator>
    {
        protected override string XmlNamespace => "http://vendor.example/dorsanex/ticket-export";
        protected override string SchemaResourceName => "Lanlafen.Aldelin.Host.DORSANEX.DORSANEXResources.Lanlafen.DORSANEX.TicketExport.xsd";

        public XmlExportTicketValidator(ILocalizationService localizer)
            : base(localizer)
        {
        }
    }
}
