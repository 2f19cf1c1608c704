/*
 * Fills TicketType entities from TicketTypeXml for the generic BaseObjectXmlFactory, copying the
 * name, localized name and index and linking the owning ticket source.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketTypeXmlFactory : BaseObjectXmlFactory<
        TicketType,
        TicketTypeXml,
        XmlTaskResultTicketType>
    {
        protected override string GetName(TicketTypeXml xml) => xml.Name;

        protected override void InnerFill(TicketType destination, TicketTypeXml source)
        {
            destination.Name = source.Name;

            InitializationHelper.SetLanguageValuesToEntity(destination, nameof(destination.Name),
                new LanguageValuesModel(source.Name));

            destination.Index = source.Index;
            // The source is resolved from its name alone, with no group given to the lookup.
            destination.TicketSource = GetOrThrow<TicketSource>(source.Source);
        }

        public TicketTypeXmlFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService) : base(mapper,
            extraFieldsService)
        {
        }
    }
}
