/*
 * Adds each predefined control-program processing type whose InnerGuid is not yet stored, with its
 * localized name, both on first initialization and on every start. Existing rows are matched only
 * by InnerGuid and are never updated.
 */
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("ControlProgramProcessingTypes")]
public class ControlProgramProcessingTypesInitializer : IDataInitializer
{
    private void InitializedData()
    {
        var predefinedDataModels = PredefinedControlProgramProcessingTypes.PredefinedModels;

        var innerGuids = predefinedDataModels
            .Select(model => model.InnerGuid)
            .ToArray();

        // Only the predefined guids are queried, and the result becomes a set so each membership
        // check in the loop runs in memory.
        var storedInnerGuids = Query
            .All<ReferenceBookOfControlProgramProcessingType>()
            .Where(processingType => innerGuids.Contains(processingType.InnerGuid))
            .Select(processingType => processingType.InnerGuid)
            .ToHashSet();

        foreach (var predefinedDataModel in predefinedDataModels)
        {
            if (storedInnerGuids.Contains(predefinedDataModel.InnerGuid))
            {
                continue;
            }

            new ReferenceBookOfControlProgramProcessingType(predefinedDataModel.InnerGuid)
                .SetLocalizableField(x => x.Name, predefinedDataModel.Name);
        }
    }

    public void OnInitialize()
    {
        InitializedData();
    }

    public void OnStart()
    {
        InitializedData();
    }
}
