/*
 * Seeds the control program type reference book from a predefined list, matching rows by
 * InnerGuid. The first-run hook and the per-start upgrade hook both call the same seeding, so a
 * type added to the list later, or a predefined row that was deleted, is created on the next
 * start.
 */
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("ControlProgramTypes")]
public class ControlProgramTypesInitializer : IDataInitializer
{
    /// <summary>
    /// Adds only program types whose InnerGuid is missing, so repeated runs create no duplicates
    /// and leave stored names untouched.
    /// </summary>
    private void InitializedData()
    {
        var predefinedDataModels = PredefinedControlProgramTypes.PredefinedModels;

        var innerGuids = predefinedDataModels
            .Select(model => model.InnerGuid)
            .ToArray();

        // Filtering by the predefined guids means only matching rows are read, and rows with any
        // other guid are left alone.
        var storedInnerGuids = Query
            .All<ReferenceBookOfControlProgramType>()
            .Where(programType => innerGuids.Contains(programType.InnerGuid))
            .Select(programType => programType.InnerGuid)
            .ToHashSet();

        foreach (var predefinedDataModel in predefinedDataModels)
        {
            if (storedInnerGuids.Contains(predefinedDataModel.InnerGuid))
            {
                continue;
            }

            new ReferenceBookOfControlProgramType(predefinedDataModel.InnerGuid)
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
