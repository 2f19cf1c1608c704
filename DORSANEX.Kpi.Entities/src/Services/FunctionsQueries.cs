using Lanlafen.Orm;

namespace DORSANEX.Kpi.Entities.Services;

/// <summary>
/// Queries for the stored functions of a description, and batch loads of what is read from them.
/// </summary>
internal class FunctionsQueries
{
    /// <summary>
    /// Functions of the description holding intervals, for the given equipment.
    /// </summary>
    public IQueryable<Function> GetFunctions(long descriptionId, long[] equipmentIds) =>
        Query.All<Function>()
            .Where(f => f.Description.Id == descriptionId && f.Intervals.Count > 0 && equipmentIds.Contains(f.EquipmentId));

    /// <summary>
    /// Loads the tag functions in one pass.
    /// </summary>
    public void LoadFunctionsInfosInBatch(Session session, IQueryable<IEnumerable<Function>> tags) =>
        _ = tags.AsEnumerable().SelectMany(t => t).Select(f => f.Description).ToArray();

    /// <summary>
    /// Loads the intervals of the functions in one pass.
    /// </summary>
    public void LoadEoHeapsInBatch(Session session, MeasurementFunction[] functions) =>
        _ = functions.SelectMany(f => f.Intervals).ToArray();

    /// <summary>
    /// Loads the descriptions and their metadata in one pass.
    /// </summary>
    public void LoadViewTablesInBatch(Session session, MeasurementFunction[] functions) =>
        _ = functions.Select(f => f.Description?.Metadata).ToArray();
}
