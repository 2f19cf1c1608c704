/*
 * Seeds the downtime reason type reference book from a predefined list, matching rows by
 * InnerGuid. The same seeding runs on first initialization and on every later start, so a missing
 * predefined type is created again at the next start.
 */
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("DowntimeReasonTypes")]
public class DowntimeReasonTypesInitializer : IDataInitializer
{
    /// <summary>
    /// Adds only reason types whose InnerGuid is missing; the downtime reason initializer relies on
    /// these being present.
    /// </summary>
    private void InitializeData()
    {
        var predefinedDataModels = PredefinedDowntimeReasonTypes.PredefinedModels;

        var innerGuids = predefinedDataModels
            .Select(model => model.InnerGuid)
            .ToArray();

        var storedInnerGuids = Query
            .All<ReferenceBookOfDowntimeReasonType>()
            .Where(programType => innerGuids.Contains(programType.InnerGuid))
            .Select(programType => programType.InnerGuid)
            .ToHashSet();

        foreach (var predefinedDataModel in predefinedDataModels)
        {
            if (storedInnerGuids.Contains(predefinedDataModel.InnerGuid))
            {
                continue;
            }

            // The InnerGuid given to the constructor is what later runs match on; only the
            // localizable name is set from the model.
            new ReferenceBookOfDowntimeReasonType(predefinedDataModel.InnerGuid)
                .SetLocalizableField(x => x.Name, predefinedDataModel.Name);
        }
    }

    public void OnInitialize()
    {
        InitializeData();
    }

    public void OnStart()
    {
        InitializeData();
    }
}
