/*
 * Fills an ordered downtime-reason entity from record fields. OrderedReferenceBookCreator applies
 * its handling first. This class then sets the localized Name, Color, the category enum, the
 * linked reason type and three boolean flags.
 */
using System;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookReasonsOfDowntimeCreator : OrderedReferenceBookCreator<ReferenceBookReasonsOfDowntime>
    {
        protected override void FillField(ReferenceBookReasonsOfDowntime referenceBookEntity, ReferenceBookRecordFieldModel referenceBookRecordFieldModel, bool isEntityNewCreated = false)
        {
            // The base call runs before the switch for every field, including the fields this
            // switch also handles.
            base.FillField(referenceBookEntity, referenceBookRecordFieldModel, isEntityNewCreated);

            switch (referenceBookRecordFieldModel.Name)
            {
                case nameof(ReferenceBookReasonsOfDowntime.Name):
                    if (isEntityNewCreated)
                        LocalizationManager.ExecuteForSupportedLanguages(() => referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString());
                    else
                        referenceBookEntity.Name = referenceBookRecordFieldModel.Value.ToString();
                    break;
                case nameof(ReferenceBookReasonsOfDowntime.Color):
                    referenceBookEntity.Color = referenceBookRecordFieldModel.Value.ToString();
                    break;
                case nameof(ReferenceBookReasonsOfDowntime.ReasonCategory):
                    // Enum.Parse here is case-sensitive and throws ArgumentException for text that
                    // names no member. Numeric text such as "2" parses even without a matching
                    // name, and a null Value throws before parsing.
                    DowntimeCategory reasonCategory = (DowntimeCategory)Enum.Parse(typeof(DowntimeCategory), referenceBookRecordFieldModel.Value.ToString());
                    referenceBookEntity.ReasonCategory = reasonCategory;
                    break;
                case nameof(ReferenceBookReasonsOfDowntime.ReasonType):
                    referenceBookEntity.ReasonType = GetEntityValue<ReferenceBookOfDowntimeReasonType>(referenceBookRecordFieldModel.FieldTypeModel);
                    break;
                case nameof(ReferenceBookReasonsOfDowntime.AllowSetInAnalytics):
                    // Convert.ToBoolean gives false for null, accepts "true" or "False" in any
                    // case, and maps non-zero numbers to true. Other text, such as "yes", throws
                    // FormatException.
                    referenceBookEntity.AllowSetInAnalytics = Convert.ToBoolean(referenceBookRecordFieldModel.Value);
                    break;
                case nameof(ReferenceBookReasonsOfDowntime.AllowSetInOperator):
                    referenceBookEntity.AllowSetInOperator = Convert.ToBoolean(referenceBookRecordFieldModel.Value);
                    break;
                case nameof(ReferenceBookReasonsOfDowntime.IsImportant):
                    referenceBookEntity.IsImportant = Convert.ToBoolean(referenceBookRecordFieldModel.Value);
                    break;
            }
        }

        public ReferenceBookReasonsOfDowntimeCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }
    }
}
