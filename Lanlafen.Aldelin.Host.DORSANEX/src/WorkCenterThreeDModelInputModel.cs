/*
 * Input that sets a work center's 3D model id, which may be null.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterThreeDModelInputModel : IWorkCenterThreeDModelInputModel, IIdContainer
{
  public long Id { get; set; }
  public long? ThreeDModelId { get; set; } 
}
