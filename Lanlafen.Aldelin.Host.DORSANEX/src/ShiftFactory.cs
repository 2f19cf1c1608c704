/*
 * Copies ShiftXml into ShiftName entities for the generic BaseObjectXmlFactory, setting the name,
 * its language values and, when one is given, the color.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ShiftFactory : BaseObjectXmlFactory<
        ShiftName,
        ShiftXml,
        XmlTaskResultShift>
    {
        public ShiftFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService) : base(
            mapper, extraFieldsService)
        {
        }

        protected override string GetName(ShiftXml xml) => xml.Name;
        
        protected override void InnerFill(ShiftName destination, ShiftXml source)
        {
            destination.Name = source.Name;

            // A blank or whitespace Color leaves whatever color the entity already holds, so an
            // update without a color keeps the old one.
            if (!string.IsNullOrWhiteSpace(source.Color))
            {
                destination.Color = source.Color;
            }

            InitializationHelper.SetLanguageValuesToEntity(destination, nameof(destination.Name),
                new LanguageValuesModel(source.Name));
        }
    }
}
