/*
 * Base view of a structure profile with an id, a name and a system flag.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IStructureProfileModel: IModelWithId
    {
        string Name { get; set; }
        bool IsSystem {get; set;}
    }
}
