/*
 * Input for creating a department; DepartmentService treats a null or zero OwnerDepartmentId as a
 * top-level department under SiteId.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DepartmentAddInputModel : IIdContainer
  {
    public long Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public long? OwnerDepartmentId { get; set; }

    public long SiteId { get; set; }
  }
}
