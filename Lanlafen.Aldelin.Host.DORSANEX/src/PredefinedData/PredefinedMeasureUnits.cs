using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    /// <summary>
    /// A physical quantity with its base unit (Main, ratio 1) and its other units. Each Ratio says
    /// how many base units one unit equals. For example, gram 0.001 means 250 g is 250 × 0.001 =
    /// 0.25 kg.
    /// </summary>
    internal readonly record struct MeasureModel(LanguageValuesModel Name, MeasureUnitModel Main, MeasureUnitModel[] Units);

    /// <summary>
    /// Ratio is a decimal, so values like 0.001 stay exact and do not pick up binary rounding
    /// error. Name and Symbol each hold a Russian and an English value.
    /// </summary>
    internal readonly record struct MeasureUnitModel(LanguageValuesModel Name, LanguageValuesModel Symbol, decimal Ratio);

    /// <summary>
    /// Built-in measures and their units. Converting from unit A to unit B means value × A.Ratio /
    /// B.Ratio. For example, 3 t to centner is 3 × 1000 / 100 = 30.
    /// </summary>
    internal static class PredefinedMeasureUnits
    {
        /// <summary>
        /// The Main unit of every measure has Ratio 1, and the other ratios are relative to it, so
        /// changing a Main unit means rescaling all of its units. Quantity has no other units,
        /// which is why it uses an empty array. Volume gives litre a ratio of 0.001 against cubic
        /// meter.
        /// </summary>
        internal static IReadOnlyList<MeasureModel> PredefinedModels { get; } = new List<MeasureModel>
        {
            new (new LanguageValuesModel("Масса", "Weight"),
                new MeasureUnitModel(new LanguageValuesModel("килограмм", "kilogram"), new LanguageValuesModel("кг", "kg"), 1m),
                new MeasureUnitModel[]
                {
                    new (new LanguageValuesModel("грамм", "gram"), new LanguageValuesModel("г", "g"), 0.001m),
                    new (new LanguageValuesModel("центнер", "centner"), new LanguageValuesModel("ц", "с"), 100m),
                    new (new LanguageValuesModel("тонна", "ton"), new LanguageValuesModel("т", "t"), 1000m)
                }),
            new (new LanguageValuesModel("Длина", "Length"),
                new MeasureUnitModel(new LanguageValuesModel("метр", "metre"), new LanguageValuesModel("м", "m"), 1m),
                new MeasureUnitModel[]
                {
                    new (new LanguageValuesModel("миллиметр", "millimeter"), new LanguageValuesModel("мм", "mm"), 0.001m),
                    new (new LanguageValuesModel("сантиметр", "centimetre"), new LanguageValuesModel("см", "sm"), 0.01m),
                    new (new LanguageValuesModel("километр", "kilometre"), new LanguageValuesModel("км", "km"), 1000m)

                }),
            new (new LanguageValuesModel("Объем", "Volume"),
                new MeasureUnitModel(new LanguageValuesModel("кубический метр", "cubic meter"), new LanguageValuesModel("м³", "m³"), 1m),
                new MeasureUnitModel[]
                {
                    new (new LanguageValuesModel("литр", "litre"), new LanguageValuesModel("л", "L"), 0.001m)
                }),
            new (new LanguageValuesModel("Количество", "Quantity"),
                new MeasureUnitModel(new LanguageValuesModel("штука", "count"), new LanguageValuesModel("шт", "pcs"), 1m),
                System.Array.Empty<MeasureUnitModel>())
        };
    }
}
