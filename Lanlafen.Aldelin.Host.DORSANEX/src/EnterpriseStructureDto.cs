/*
 * Flat, JSON-serialised tree of the enterprise structure: each level is an array whose items point
 * to their parent by id, going from enterprise to site to department to work centre, and each work
 * centre also lists the ids of its groups.
 */
using System.Collections.Generic;

using Lanlafen.DORSANEX.Host.Contracts;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [JsonExcludeTypeInfo]
  public class EnterpriseTreeItemDto
  {
    public required long Id { get; init; }

    public required string Name { get; init; }
  }

  [JsonExcludeTypeInfo]
  public class SiteTreeItemDto
  {
    public required long Id { get; init; }

    public required string Name { get; init; }

    public required long EnterpriseId { get; init; }
  }

  [JsonExcludeTypeInfo]
  public class DepartmentTreeItemDto
  {
    public required long Id { get; init; }

    public required string Name { get; init; }

    /// <summary>
    /// Null ends the provider's upward walk; otherwise this is the id of the department this one
    /// sits under.
    /// </summary>
    public long? ParentDepartmentId { get; set; }

    public long SiteId { get; set; }
  }

  [JsonExcludeTypeInfo]
  public class WorkCenterTreeItemDto
  {
    public required long Id { get; init; }

    public required string Name { get; init; }

    public required long DepartmentId { get; set; }

    /// <summary>
    /// Ids that refer to entries in WorkCenterGroups; one work centre may belong to several groups.
    /// </summary>
    public required IEnumerable<long> GroupIds { get; set;  }
  }

  [JsonExcludeTypeInfo]
  public class WorkCenterGroupDto
  {
    public required long Id { get; init; }

    public required string Name { get; init; }
  }

  [JsonExcludeTypeInfo]
  public class EnterpriseStructureDto
  {
    public EnterpriseTreeItemDto[] Enterprises { get; set; }

    public SiteTreeItemDto[] Sites { get; set; }

    public DepartmentTreeItemDto[] Departments { get; set; }

    public WorkCenterTreeItemDto[] WorkCenters { get; set; }

    public WorkCenterGroupDto[] WorkCenterGroups { get; set; }
  }
}
