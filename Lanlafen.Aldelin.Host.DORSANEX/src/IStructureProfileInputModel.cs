/*
 * Input for a structure profile with a name, a system flag, and the ids of the departments and
 * work centres it covers.
 */
using System.Collections.Generic;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IStructureProfileInputModel : IIdContainer, IExtraFieldsModel
    {
        string Name { get; set; }
        bool IsSystem { get; set; }

        IEnumerable<long> Departments { get; set; }
        IEnumerable<long> WorkCenters { get; set; }
    }
}
