using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal partial class ParameterService
{
    /// <summary>
    /// Names of the given parameters whose set is used by an active control program version,
    /// directly or through a subprogram.
    /// </summary>
    private string[] GetLinkedParametersToActiveControlPrograms(long[] ids)
    {
        var activeSetIds = this.dbContext.Session.Query.All<VersionOfControlProgramToParametersSetLink>()
            .Where(link => link.VersionOfControlProgram.VersionStatus == Status.Active)
            .Select(link => link.ParametersSet.Id)
            .AsEnumerable()
            .Union(this.dbContext.Session.Query.All<SubprogramToParametersSetLink>()
                .Where(link => link.SubprogramLink.VersionOfControlProgram.VersionStatus == Status.Active)
                .Select(link => link.ParametersSet.Id)
                .AsEnumerable())
            .ToArray();
        return this.dbContext.Session.Query.All<ControlProgramParameter>()
            .Where(parameter => ids.Contains(parameter.Id) && activeSetIds.Contains(parameter.Owner.Id))
            .Select(parameter => parameter.Name)
            .ToArray();
    }
}
