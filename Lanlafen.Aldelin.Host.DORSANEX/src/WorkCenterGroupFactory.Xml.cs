/*
 * Fills ReferenceBookOfGroupOfWorkingCenters entities from WorkCenterGroupXml for the generic
 * BaseObjectXmlFactory. The name and localized name are set, and the work-centre collection is
 * passed to UpdateEntitySet together with the XML equipment list.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WorkCenterGroupFactory : BaseObjectXmlFactory<
        ReferenceBookOfGroupOfWorkingCenters,
        WorkCenterGroupXml,
        XmlTaskResultWorkCenterGroup>
    {
        public WorkCenterGroupFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService) : base(
            mapper, extraFieldsService)
        {
        }

        protected override string GetName(WorkCenterGroupXml xml) => xml.Name;

        protected override void InnerFill(ReferenceBookOfGroupOfWorkingCenters destination, WorkCenterGroupXml source)
        {
            destination.Name = source.Name;

            InitializationHelper.SetLanguageValuesToEntity(destination, nameof(destination.Name),
                new LanguageValuesModel(source.Name));

            // XML equipment items are keyed by EquipmentName and work centres by Name, the same
            // pairing TicketFilterXmlFactory uses for equipment.
            UpdateEntitySet(source.Equipments, x => x.EquipmentName, destination.WorkCentres, x => x.Name);
        }
    }
}
