/*
 * Read model of a profile that adds an author, named departments and work centres with paths,
 * whereas the input model uses plain ids.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IStructureProfileReadModel: IStructureProfileModel, IModelWithId
    {
        DorsanexUserModel Author { get; set; }
        IEnumerable<IdNameModel> Departments { get; set; }
        IEnumerable<EquipmentWithPath> WorkCenters { get; set; }
    }
}
