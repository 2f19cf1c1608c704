/*
 * Copies values from reference book record field models onto a ShiftName. The field's Name is
 * matched against the ShiftName property names, and any field whose name matches none of them is
 * ignored. Name is localizable, so a new record and an existing record assign it differently.
 * Color and working-time flag are plain assignments.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftNameCreator : ReferenceBookCreator<ShiftName>
{
    public ShiftNameCreator(IExtraFieldsService extraFieldsService)
        : base(extraFieldsService)
    {
    }

    /// <inheritdoc />
    protected override void FillField(ShiftName shiftName,
                                      ReferenceBookRecordFieldModel referenceBookRecordFieldModel,
                                      bool isEntityNewCreated = false)
    {
        var field = referenceBookRecordFieldModel.Name;
        switch (field)
        {
            case nameof(ShiftName.Name):
                // For a newly created entity, the assignment runs inside
                // LocalizationManager.ExecuteForSupportedLanguages. For an existing one it is a
                // single assignment in the current context.
                if (isEntityNewCreated)
                    LocalizationManager.ExecuteForSupportedLanguages(() =>
                        shiftName.Name = referenceBookRecordFieldModel.Value.ToString());
                else
                    shiftName.Name = referenceBookRecordFieldModel.Value.ToString();
                break;
            case nameof(ShiftName.Color):
                // Value.ToString() throws NullReferenceException if Value is null.
                shiftName.Color = referenceBookRecordFieldModel.Value.ToString();
                break;
            case nameof(ShiftName.IsWorkingTime):
                // The unboxing cast throws InvalidCastException unless Value is a boxed bool. A
                // string such as "true" is not accepted.
                shiftName.IsWorkingTime = (bool)referenceBookRecordFieldModel.Value;
                break;
        }
    }
}
