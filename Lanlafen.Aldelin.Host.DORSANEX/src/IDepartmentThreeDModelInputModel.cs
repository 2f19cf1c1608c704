/*
 * Id-bearing input with an optional 3D model id for a department.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IDepartmentThreeDModelInputModel: IIdContainer
{
	public long? ThreeDModelId { get; set; }
}
