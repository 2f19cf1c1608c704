/*
 * Read models for structure profiles: the base carries the Id, name, author, system flag and the
 * linked departments and work centres, and StructureProfileViewModel adds an extra-fields
 * dictionary that starts empty.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StructureProfileBaseViewModel : IIdContainer, IStructureProfileReadModel, IStructureProfileModel, IModelWithId
{
    public long Id { get; set; }
    public string Name { get; set; }
    public DorsanexUserModel Author { get; set; }
    public bool IsSystem { get; set; }
    public IEnumerable<IdNameModel> Departments { get; set; }
    public IEnumerable<EquipmentWithPath> WorkCenters { get; set; }
}

public class StructureProfileViewModel : StructureProfileBaseViewModel, IExtraFieldsModel
{
    public Dictionary<string, object> ExtraFields { get; set; } = new();
}
