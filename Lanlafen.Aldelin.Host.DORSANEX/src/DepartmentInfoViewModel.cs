/*
 * Returned by DepartmentService after adding or updating a department, with its id, name and
 * description.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DepartmentInfoViewModel : IIdContainer, IModelWithId
  {
    public long Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }
  }
}
