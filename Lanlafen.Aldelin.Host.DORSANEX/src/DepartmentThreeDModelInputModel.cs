/*
 * Pairs a department id with an optional 3D model id, matching the arguments of
 * DepartmentService.UpdateThreeDModel.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DepartmentThreeDModelInputModel : IIdContainer
  {
    public long Id { get; set; }

    public long? ThreeDModelId { get; set; }
  }
}
