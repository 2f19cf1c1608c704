/*
 * Fills OperationRunSuspendReason entities from SuspendReasonXml for the generic
 * BaseObjectXmlFactory, copying the code, name, color and localized name.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SuspendReasonFactory : BaseObjectXmlFactory<
        OperationRunSuspendReason,
        SuspendReasonXml,
        XmlTaskResultSuspendReason>
    {
        public SuspendReasonFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService) : base(
            mapper, extraFieldsService)
        {
        }

        protected override string GetName(SuspendReasonXml xml) => xml.Name;
        
        protected override void InnerFill(OperationRunSuspendReason destination, SuspendReasonXml source)
        {
            destination.Code = source.Code;
            destination.Name = source.Name;
            // Unlike ShiftFactory, Color is copied even when it is empty, so a blank value in the
            // XML replaces the stored color.
            destination.Color = source.Color;
            
            InitializationHelper.SetLanguageValuesToEntity(destination, nameof(destination.Name),
                new LanguageValuesModel(source.Name));
        }
    }
}
