/*
 * Input for renaming a department or changing its description, identified by Id.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DepartmentInfoInputModel : IIdContainer
  {
    public long Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }
  }
}
