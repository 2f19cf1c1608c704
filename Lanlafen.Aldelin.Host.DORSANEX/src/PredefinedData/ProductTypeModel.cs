/*
 * Holds only a product type's localized name, with no identifier.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    internal class ProductTypeModel
    {
        internal LanguageValuesModel Name { get; set; }
    }
}
