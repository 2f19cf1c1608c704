using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Filters over control program queries.
/// </summary>
public static class ControlProgramQueryExtensions
{
    /// <summary>
    /// Keeps the control programs linked to one of the given work centers, either directly or through
    /// a work center group that holds it.
    /// </summary>
    public static IQueryable<ReferenceBookOfControlPrograms> FilterByEquipmentIds(this IQueryable<ReferenceBookOfControlPrograms> query, params long[] equipmentIds)
    {
        var controlProgramIds = Query.All<ControlProgramToWorkcenterLink>()
            .Where(link => (link.Workcenter != null && equipmentIds.Contains(link.Workcenter.Id))
                || (link.Group != null && link.Group.WorkCentres.Any(workCenter => equipmentIds.Contains(workCenter.Id))))
            .Select(link => link.ControlProgram.Id)
            .ToArray();

        return query.Where(controlProgram => controlProgramIds.Contains(controlProgram.Id));
    }
}
