/*
 * Returns a work center's id together with its 3D model id, which may be null.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterThreeDModelViewModel : IIdContainer, IWorkCenterThreeDModelModel, IModelWithId
{
  public long Id { get; set; }
  public long? ThreeDModelId { get; set; }
}
