/*
 * Input and read shapes that link a work center to a 3D model id, which may be null.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IWorkCenterThreeDModelInputModel : IIdContainer
{
	long? ThreeDModelId { get; set; }
}

public interface IWorkCenterThreeDModelModel : IModelWithId
{
	long? ThreeDModelId { get; set; }
}
