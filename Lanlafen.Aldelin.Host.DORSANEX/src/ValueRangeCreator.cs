/*
 * Fills a value-range entity by field name. Name goes through a helper that localizes only for new
 * entities, Min and Max go through a helper that parses doubles, and Colormap is copied as text.
 */
using System;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ValueRangeCreator : ReferenceBookCreator<ValueRange>
    {
        public ValueRangeCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }

        protected override void FillField(ValueRange referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            switch (model.Name)
            {
                case nameof(ValueRange.Name):
                    AssignLocalizableField(v => referenceBookEntity.Name = v, model, isEntityNewCreated);
                    break;
                case nameof(ValueRange.Colormap):
                    referenceBookEntity.Colormap = model.Value.ToString();
                    break;
                case nameof(ValueRange.Min):
                    AssignDoubleField(v => referenceBookEntity.Min = v, model);
                    break;
                case nameof(ValueRange.Max):
                    AssignDoubleField(v => referenceBookEntity.Max = v, model);
                    break;
            }
        }

        /// <summary>
        /// The setter is captured in the lambda, so each run under ExecuteForSupportedLanguages
        /// writes the same text. A null Value throws on ToString.
        /// </summary>
        private static void AssignLocalizableField(Action<string> fieldSetter, ReferenceBookRecordFieldModel model,
            bool isEntityNewCreated)
        {
            if (isEntityNewCreated)
                LocalizationManager.ExecuteForSupportedLanguages(() => fieldSetter(model.Value.ToString()));
            else
                fieldSetter(model.Value.ToString());
        }

        private static void AssignDoubleField(Action<double> fieldSetter, ReferenceBookRecordFieldModel model)
        {
            // Parsing follows the current culture's separators. Text that fails to parse calls no
            // setter, so the stored Min or Max keeps its previous value.
            if (double.TryParse(model.Value.ToString(), out double result))
                fieldSetter(result);
        }
    }
}
