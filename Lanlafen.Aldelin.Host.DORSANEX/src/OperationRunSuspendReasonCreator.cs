/*
 * Maps incoming reference-book field models onto an OperationRunSuspendReason entity. The ordered
 * base runs first for every field, so SortOrder is handled there. This switch then sets Name,
 * Color, Code and IsAdditionalTime, and any other field name passes through unchanged.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class OperationRunSuspendReasonCreator : OrderedReferenceBookCreator<OperationRunSuspendReason>
    {
        protected override void FillField(OperationRunSuspendReason referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            base.FillField(referenceBookEntity, model, isEntityNewCreated);

            switch (model.Name)
            {
                case nameof(OperationRunSuspendReason.Name):
                    // New records set Name inside
                    // LocalizationManager.ExecuteForSupportedLanguages, while updates assign it
                    // directly.
                    if (isEntityNewCreated)
                    {
                        LocalizationManager.ExecuteForSupportedLanguages(() =>
                        {
                            referenceBookEntity.Name = model.Value.ToString();
                        });
                    }
                    else
                    {
                        referenceBookEntity.Name = model.Value.ToString();
                    }

                    break;
                case nameof(OperationRunSuspendReason.Color):
                    referenceBookEntity.Color = model.Value.ToString();
                    break;
                case nameof(OperationRunSuspendReason.Code):
                    // A null Value leaves Code null instead of calling ToString.
                    referenceBookEntity.Code = model.Value?.ToString();
                    break;
                case nameof(OperationRunSuspendReason.IsAdditionalTime):
                    // A null or unparsable value stores false. bool.TryParse accepts "True" or
                    // "false" in any letter case, so "yes" gives false.
                    if (model.Value != null && bool.TryParse(model.Value.ToString(), out bool isAdditionalTime))
                    {
                        referenceBookEntity.IsAdditionalTime = isAdditionalTime;
                    }
                    else
                    {
                        referenceBookEntity.IsAdditionalTime = false;
                    }
                    break;
            }
        }

        public OperationRunSuspendReasonCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }
    }
}
