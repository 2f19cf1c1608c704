/*
 * Seeds the predefined shift types as ShiftName records, each with Guid, color, default and
 * working-time flags and a localized name. It runs only when no ShiftName exists, so an existing
 * set is never extended or updated.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("ShiftTypes")]
public class ShiftTypesInitializer : IDataInitializer
{
    private void InitializeData()
    {
        // Any existing ShiftName, even one added by hand, suppresses all seeding.
        var anyShiftNames = Query<ShiftName>.All.Any();
        if (anyShiftNames)
            return;

        foreach (var values in PredefinedShiftTypes.PredefinedModels)
        {
            _ = new ShiftName { Guid = values.Guid, Color = values.Color, IsDefault = values.IsDefault, IsWorkingTime = values.IsWorkingTime }
                .SetLocalizableField(x => x.Name, values.Name);
        }
    }

    public void OnInitialize()
    {
        InitializeData();
    }

    public void OnStart()
    {
    }
}
