/*
 * Seeds the downtime-reason reference book from PredefinedDowntimeReasons. First initialization
 * creates every predefined reason, but only when the book is empty; each start then adds any
 * predefined reason that has a SystemDefinedDowntimeReason and is not yet stored, setting its
 * SortOrder. Both paths look up each reason's type by InnerGuid among stored
 * ReferenceBookOfDowntimeReasonType rows, so those types must exist before this runs.
 */
using System.ComponentModel;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("DowntimeReasons")]
public class DowntimeReasonsInitializer : IDataInitializer
{
    public void OnInitialize()
    {
        // Any existing reason, user-created or not, skips the whole seeding, so a partial set is
        // not topped up here.
        if (Query.All<ReferenceBookReasonsOfDowntime>().Any())
        {
            return;
        }

        var predefinedDataModels = PredefinedDowntimeReasons.PredefinedModels;

        var downtimeReasonTypeInnerGuids = predefinedDataModels
            .Select(model => model.DowntimeReasonType.InnerGuid)
            .Distinct()
            .ToArray();

        // Only types referenced by predefined models are loaded, keyed by InnerGuid; ToDictionary
        // throws on a duplicate stored guid, and the indexer below throws when a referenced type
        // is missing, which InitialDataService logs as a failed initialization.
        var downtimeReasonTypeByInnerGuids = Query
            .All<ReferenceBookOfDowntimeReasonType>()
            .Where(downtimeReasonType => downtimeReasonTypeInnerGuids.Contains(downtimeReasonType.InnerGuid))
            .ToDictionary(
                downtimeReasonType => downtimeReasonType.InnerGuid,
                downtimeReasonType => downtimeReasonType
            );

        foreach (var predefinedDataModel in predefinedDataModels)
        {
            // NOTE: Не создаем предопределенные UserDefinedDowntimeReason, они будут созданы пользователем по мере необходимости.
            new ReferenceBookReasonsOfDowntime
            {
                ReasonCategory = predefinedDataModel.Category,
                Color = predefinedDataModel.Color,
                ReasonType = downtimeReasonTypeByInnerGuids[predefinedDataModel.DowntimeReasonType.InnerGuid],
                SystemDefinedReasonOfDowntime = predefinedDataModel.SystemDefinedDowntimeReason,
                AllowSetInAnalytics = true,
                AllowSetInOperator = true,
            }.SetLocalizableField(x => x.Name, predefinedDataModel.Name);
        }
    }

    public void OnStart()
    {
        // Models without a system-defined reason are ignored on start. This sequence is deferred
        // and is enumerated again by each query below.
        var predefinedDataModelsForSystemDefinedReasons = PredefinedDowntimeReasons.PredefinedModels
            .Where(model => model.SystemDefinedDowntimeReason != null);

        var downtimeReasonTypeInnerGuids = predefinedDataModelsForSystemDefinedReasons
            .Select(model => model.DowntimeReasonType.InnerGuid)
            .Distinct()
            .ToArray();

        var downtimeReasonTypeByInnerGuids = Query
            .All<ReferenceBookOfDowntimeReasonType>()
            .Where(downtimeReasonType => downtimeReasonTypeInnerGuids.Contains(downtimeReasonType.InnerGuid))
            .ToDictionary(
                downtimeReasonType => downtimeReasonType.InnerGuid,
                downtimeReasonType => downtimeReasonType
            );

        var systemReasons = predefinedDataModelsForSystemDefinedReasons
            .Select(model => model.SystemDefinedDowntimeReason)
            .ToArray();

        // Stored reasons are matched by their SystemDefinedReasonOfDowntime value alone, so one
        // with a changed name or colour still counts as present and is not recreated.
        var storedSystemDefinedIds = Query
            .All<ReferenceBookReasonsOfDowntime>()
            .Where(downtimeReason => systemReasons.Contains(downtimeReason.SystemDefinedReasonOfDowntime))
            .Select(downtimeReason => downtimeReason.SystemDefinedReasonOfDowntime)
            .ToHashSet();

        // Example: with three system-defined models of which one is stored, two reasons are
        // created, each calling GetNextSortOrder for its SortOrder.
        foreach (var predefinedDataModel in predefinedDataModelsForSystemDefinedReasons)
        {
            if (storedSystemDefinedIds.Contains(predefinedDataModel.SystemDefinedDowntimeReason))
            {
                continue;
            }

            // NOTE: Не создаем предопределенные UserDefinedDowntimeReason, они будут созданы пользователем по мере необходимости.
            new ReferenceBookReasonsOfDowntime
            {
                ReasonCategory = predefinedDataModel.Category,
                Color = predefinedDataModel.Color,
                ReasonType = downtimeReasonTypeByInnerGuids[predefinedDataModel.DowntimeReasonType.InnerGuid],
                SystemDefinedReasonOfDowntime = predefinedDataModel.SystemDefinedDowntimeReason,
                AllowSetInAnalytics = true,
                AllowSetInOperator = true,
                SortOrder = OrderedReferenceBookCreator<ReferenceBookReasonsOfDowntime>.GetNextSortOrder(),
            }.SetLocalizableField(x => x.Name, predefinedDataModel.Name);
        }
    }
}
