/*
 * Model with an Id exposing a department's optional 3D model id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IDepartmentThreeDModelModel: IModelWithId
{
	public long? ThreeDModelId { get; set; }
}
