/*
 * Carries a department's id and a nullable 3D model id, which is null when no model is linked.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DepartmentThreeDModelViewModel : IIdContainer, IDepartmentThreeDModelModel
    {
        public long Id { get; set; }

        public long? ThreeDModelId { get; set; }
    }
}
