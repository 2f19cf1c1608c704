/*
 * Defines the action messages sent when a department is created, changed or removed. The created
 * and changed variants copy Id and Name from the department, while the removed one carries only
 * the id.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class DepartmentBaseActionDto : IStructuralUnitActionDto
  {
    public long Id { get; private set; }

    public string Name { get; private set; }

    /// <summary>
    /// Reading this property always throws NotSupportedException.
    /// </summary>
    public Guid DriverIdentifier => throw new NotSupportedException();

    public DepartmentBaseActionDto(DORSANEXDepartment Department)
      : this(Department.Id, Department.Name)
    {
    }

    /// <summary>
    /// Chains to the id-only constructor and then sets Name; the removed action never reaches here,
    /// so its Name stays null.
    /// </summary>
    public DepartmentBaseActionDto(long id, string name)
      : this(id)
    {
      Name = name;
    }

    public DepartmentBaseActionDto(long id)
    {
      Id = id;
    }
  }

  public class DepartmentCreatedActionDto : DepartmentBaseActionDto
  {
    public DepartmentCreatedActionDto(DORSANEXDepartment Department)
      : base(Department)
    {
    }
  }

  public class DepartmentChangedActionDto : DepartmentBaseActionDto
  {
    public DepartmentChangedActionDto(DORSANEXDepartment Department)
      : base(Department)
    {
    }
  }

  public class DepartmentRemovedActionDto : DepartmentBaseActionDto
  {
    public DepartmentRemovedActionDto(long id)
      : base(id)
    {
    }
  }
}
