/*
 * Input DTO for structure profiles; the department and work-centre ID lists default to empty
 * arrays, so leaving them unset clears a template's links on update.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StructureProfileInputModel : IStructureProfileInputModel, IIdContainer, IExtraFieldsModel
{
    public long Id { get; set; }
    public string Name { get; set; }
    public bool IsSystem { get; set; }
    public IEnumerable<long> Departments { get; set; } = Array.Empty<long>();
    public IEnumerable<long> WorkCenters { get; set; } = Array.Empty<long>();
    public Dictionary<string, object> ExtraFields { get; set; } = new();
}
