/*
 * Supplies the default product types as a static read-only list, each carrying only a Russian and
 * an English name.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    internal static class PredefinedProductTypes
    {
        internal static IReadOnlyList<ProductTypeModel> PredefinedModels { get; } = new List<ProductTypeModel>
        {
            new ()
            {
               // Name is the only member set on each entry, and its LanguageValuesModel takes the
               // Russian text first and the English text second in every entry.
               Name = new LanguageValuesModel("Сырье", "Raw material")
            },
            new ()
            {
                Name = new LanguageValuesModel("Полуфабрикат", "Semifinished")
            },
            new ()
            {
                Name = new LanguageValuesModel("Деталь", "Detail")
            },
            new ()
            {
                Name = new LanguageValuesModel("Сборка", "Assembly")
            },
            new ()
            {
                Name = new LanguageValuesModel("Готовое изделие", "Ready product")
            }
        };
    }
}
