/*
 * Adds a path string to the id and name of IdNameModel; DepartmentService fills it from the
 * department's ShortPath.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DepartmentWithPath : IdNameModel
  {
    public string Path { get; set; }
  }
}
