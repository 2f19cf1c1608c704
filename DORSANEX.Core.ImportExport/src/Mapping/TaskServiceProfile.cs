/*
 * Declares an internal type with a parameterless constructor and no other members.
 */
using AutoMapper;

namespace DORSANEX.Core.ImportExport.Mapping;

internal class TaskServiceProfile
{
  public TaskServiceProfile()
  {
  }
}
