/*
 * Fills ReferenceBookOfProductType entities from ProductTypeXml for the generic
 * BaseObjectXmlFactory, which returns XmlTaskResultProductType results; this class only supplies
 * the item name and the field copy.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductTypeFactory : BaseObjectXmlFactory<
        ReferenceBookOfProductType,
        ProductTypeXml,
        XmlTaskResultProductType>
    {
        public ProductTypeFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService) : base(
            mapper, extraFieldsService)
        {
        }

        protected override string GetName(ProductTypeXml xml) => xml.Name;

        protected override void InnerFill(ReferenceBookOfProductType destination, ProductTypeXml source)
        {
            destination.Name = source.Name;

            // The XML name is also written as the entity's language values for Name.
            InitializationHelper.SetLanguageValuesToEntity(destination, nameof(destination.Name),
                new LanguageValuesModel(source.Name));
        }
    }
}
