/*
 * Supplies BaseObjectXmlFactory with the name and field copy it needs to turn ProgramTypeXml into
 * ReferenceBookOfControlProgramType entities and XmlTaskResultProgramType results.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProgramTypeFactory : BaseObjectXmlFactory<
        ReferenceBookOfControlProgramType,
        ProgramTypeXml,
        XmlTaskResultProgramType>
    {
        public ProgramTypeFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService) : base(
            mapper, extraFieldsService)
        {
        }

        protected override string GetName(ProgramTypeXml xml) => xml.Name;

        protected override void InnerFill(ReferenceBookOfControlProgramType destination, ProgramTypeXml source)
        {
            destination.Name = source.Name;

            // Besides the plain Name, the source name is stored as the entity's localized Name
            // values.
            InitializationHelper.SetLanguageValuesToEntity(destination, nameof(destination.Name),
                new LanguageValuesModel(source.Name));
        }
    }
}
