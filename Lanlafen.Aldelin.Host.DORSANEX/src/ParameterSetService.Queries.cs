using System.Linq;
using DORSANEX.Core.Grid;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  internal partial class ParameterSetService
  {
    /// <summary>
    /// Each set with the number of work centers it applies to (directly or through a group) and
    /// the number of control programs whose versions use it (directly or through a subprogram).
    /// </summary>
    public GridRequestResult<ParameterSetGridModel> GetGrid(GridRequestOptions options)
    {
      var versionLinks = dbContext.Session.Query.All<VersionOfControlProgramToParametersSetLink>()
        .Select(link => new { ParameterSetId = link.ParametersSet.Id, ControlProgramId = link.VersionOfControlProgram.ControlProgram.Id })
        .AsEnumerable();
      var subprogramLinks = dbContext.Session.Query.All<SubprogramToParametersSetLink>()
        .Select(link => new { ParameterSetId = link.ParametersSet.Id, ControlProgramId = link.SubprogramLink.VersionOfControlProgram.ControlProgram.Id })
        .AsEnumerable();
      var controlProgramCounts = versionLinks.Union(subprogramLinks)
        .GroupBy(link => link.ParameterSetId)
        .ToDictionary(group => group.Key, group => group.Select(link => link.ControlProgramId).Distinct().Count());

      return dbContext.Session.Query.All<ControlProgramParametersSet>()
        .AsEnumerable()
        .Select(parameterSet => new ParameterSetGridModel
        {
          Id = parameterSet.Id,
          Name = parameterSet.Name,
          Category = parameterSet.Category,
          Description = parameterSet.Description,
          LinkedWorkCenterCount = GetLinkedWorkCenters(parameterSet.Id).Length,
          LinkedControlProgramCount = controlProgramCounts.TryGetValue(parameterSet.Id, out var count) ? count : 0,
        })
        .AsQueryable()
        .ToGridRequestResult(options);
    }

    /// <summary>
    /// Throws, naming the first set, when any of the sets is used by a control program version,
    /// directly or through a subprogram.
    /// </summary>
    private void EnsureParameterSetCanBeChanged(long[] ids)
    {
      var linkedToVersion = dbContext.Session.Query.All<VersionOfControlProgramToParametersSetLink>()
        .Where(link => ids.Contains(link.ParametersSet.Id))
        .Select(link => link.ParametersSet.Name)
        .AsEnumerable();
      var linkedToSubprogram = dbContext.Session.Query.All<SubprogramToParametersSetLink>()
        .Where(link => ids.Contains(link.ParametersSet.Id))
        .Select(link => link.ParametersSet.Name)
        .AsEnumerable();
      var linkedName = linkedToVersion.Union(linkedToSubprogram).FirstOrDefault();
      if (linkedName != null)
      {
        throw new System.InvalidOperationException(localizer.Translate("cannotRemoveParameterSet0LinkedToControlProgramVersion", linkedName));
      }
    }
  }
}
