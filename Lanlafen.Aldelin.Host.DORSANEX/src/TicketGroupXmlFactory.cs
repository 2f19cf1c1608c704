/*
 * Fills TicketGroup entities from TicketGroupXml for the generic BaseObjectXmlFactory by copying
 * the name, localized name, icon and index.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketGroupXmlFactory : BaseObjectXmlFactory<
        TicketGroup,
        TicketGroupXml,
        XmlTaskResultTicketGroup>
    {
        protected override string GetName(TicketGroupXml xml) => xml.Name;

        protected override void InnerFill(TicketGroup destination, TicketGroupXml source)
        {
            destination.Name = source.Name;

            InitializationHelper.SetLanguageValuesToEntity(destination, nameof(destination.Name),
                new LanguageValuesModel(source.Name));

            // Icon and Index are copied as given, with no check for empty values, so an update
            // overwrites both.
            destination.Icon = source.Icon;
            destination.Index = source.Index;
        }

        public TicketGroupXmlFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService) : base(mapper,
            extraFieldsService)
        {
        }
    }
}
