/*
 * Builds TicketFilter entities from TicketFilterXml for the generic BaseObjectXmlFactory. The name
 * and its language values are set first, then four linked collections are passed to
 * UpdateEntitySet with the matching XML lists.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketFilterXmlFactory : BaseObjectXmlFactory<
        TicketFilter,
        TicketFilterXml,
        XmlTaskResultTicketFilter>
    {
        protected override string GetName(TicketFilterXml xml) => xml.Name;

        protected override void InnerFill(TicketFilter filter, TicketFilterXml source)
        {
            filter.Name = source.Name;

            InitializationHelper.SetLanguageValuesToEntity(filter, nameof(filter.Name),
                new LanguageValuesModel(source.Name));

            // Each call pairs an XML list and its key with an entity collection and its key.
            // Equipment items match EquipmentName against the entity Name, and the other three
            // match on Name.
            UpdateEntitySet(source.Equipments, x => x.EquipmentName, filter.Equipment, x => x.Name);
            UpdateEntitySet(source.Groups, x => x.Name, filter.TicketGroups, x => x.Name);
            UpdateEntitySet(source.TicketSources, x => x.Name, filter.TicketSources, x => x.Name);
            UpdateEntitySet(source.TicketTypes, x => x.Name, filter.TicketTypes, x => x.Name);
        }

        public TicketFilterXmlFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService) : base(mapper,
            extraFieldsService)
        {
        }
    }
}
