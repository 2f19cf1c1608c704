/*
 * Builds the enterprise structure tree visible to a user, working bottom-up. It selects the work
 * centres first, then keeps only the groups, departments, sites and enterprises those work centres
 * reach. Each level is queried through the shared ORM session using ids gathered from the level
 * below, so an empty work-centre list yields empty arrays all the way up. Access is narrowed by a
 * staff guard when both a user SID and a role are given, and by availability settings whenever a
 * SID is given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using DORSANEX.Core.Settings;

using Lanlafen.Orm;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EnterpriseStructureProvider
  {
    private readonly Session session;

    private readonly IAvailabilitySettingsService availabilityService;

    private readonly IWorkCenterStaffGuard workCenterStaffGuard;

    private readonly IDateTimeOffsetProvider clock;


    /// <summary>
    /// Loads every department keyed by id, then keeps only those holding one of the given work
    /// centres plus all of their ancestors.
    /// </summary>
    private async Task<DepartmentTreeItemDto[]> GetDepartmentsAsync(WorkCenterTreeItemDto[] workCenters, CancellationToken cancellationToken)
    {
      var departmentDict = await session.Query
        .All<DORSANEXDepartment>()
        .OrderBy(x => x.Name)
        .Select(x => new DepartmentTreeItemDto
        {
          Id = x.Id,
          Name = x.Name,
          ParentDepartmentId = x.OwnerDepartment.Id,
          SiteId = x.Site.Id
        })
        .ToDictionaryAsync(x => x.Id, x => x, cancellationToken: cancellationToken);

      // The set starts with the departments that directly hold work centres; duplicate ids
      // collapse, and the walk below adds ancestor ids.
      var hash = new HashSet<long>(workCenters.Select(x => x.DepartmentId));

      // Walks up only from departments holding work centres. The walk adds only their ancestors,
      // so a department with no work centre below it is never added to the set.
      foreach (var department in departmentDict.Values.Where(x => hash.Contains(x.Id)).ToArray())
      {
        // Example: for a work centre in department 5, whose parent is 3, whose parent is 1 with no
        // parent, the set grows from {5} to {5, 3, 1}. A parent id missing from the dictionary
        // also stops the walk.
        var parent = department.ParentDepartmentId.HasValue
          ? departmentDict.GetValueOrDefault(department.ParentDepartmentId.Value)
          : null;
        while (parent is not null)
        {
          hash.Add(parent.Id);
          parent = parent.ParentDepartmentId.HasValue
            ? departmentDict.GetValueOrDefault(parent.ParentDepartmentId.Value)
            : null;
        }
      }

      var departments = departmentDict.Values.Where(x => hash.Contains(x.Id)).ToArray();

      return departments;
    }


    public async Task<EnterpriseStructureDto> GetStructureAsync(string userSid, EquipmentStaffRole? role, CancellationToken cancellationToken)
    {
      long[] staffWorCenterIds = null;
      // The staff guard applies only when both a SID and a role are given; otherwise the id list
      // stays null and no staff filter is added.
      if (!string.IsNullOrEmpty(userSid) && role.HasValue)
      {
        staffWorCenterIds = workCenterStaffGuard.GetAccessibleWorkCenterIds(userSid, role.Value, clock.Now, false);
      }

      var workCenterQuery = session.Query.All<Equipment>();
      if (staffWorCenterIds != null)
      {
        workCenterQuery = workCenterQuery.Where(x => staffWorCenterIds.Contains(x.Id));
      }

      var workCenters = await workCenterQuery
        .OrderBy(x => x.Name)
        .Select(x => new WorkCenterTreeItemDto
        {
          Id = x.Id,
          Name = x.Name,
          DepartmentId = x.Department.Id,
          GroupIds = x.EquipmentGroups.Select(grp => grp.Id)
        })        
        .ToArrayAsync(cancellationToken: cancellationToken);

      if (!string.IsNullOrEmpty(userSid))
      {
        // This availability check runs in memory, once per work centre after the query, for any
        // non-empty SID, even when no role was given.
        workCenters = workCenters.Where(x => availabilityService.AvailableForUser(x.Id, userSid)).ToArray();
      }

      // Group ids from several work centres may repeat, but Contains in the query still matches
      // each group only once.
      var groupIds = workCenters.SelectMany(x => x.GroupIds).ToArray();

      var workCenterGroupDtos = await session.Query
        .All<ReferenceBookOfGroupOfWorkingCenters>()
        .Where(g => groupIds.Contains(g.Id))
        .OrderBy(g => g.Name)
        .Select(g => new WorkCenterGroupDto()
        {
          Id = g.Id,
          Name = g.Name
        }).ToArrayAsync(cancellationToken: cancellationToken);

      var departments = await GetDepartmentsAsync(workCenters, cancellationToken);

      // Sites come from the kept departments, ancestors included, so a site is listed whenever any
      // department on a work centre's path belongs to it.
      var siteIds = departments.Select(x => x.SiteId).ToArray();

      var sites = await session.Query
        .All<Site>()
        .Where(x => siteIds.Contains(x.Id))
        .OrderBy(x => x.Name)
        .Select(x => new SiteTreeItemDto
        {
          Id = x.Id,
          Name = x.Name,
          EnterpriseId = x.Enterprise.Id
        })
        .ToArrayAsync(cancellationToken: cancellationToken);

      var enterpriseIds = sites.Select(x => x.EnterpriseId).ToArray();

      var enterprises = await session.Query
        .All<Enterprise>()
        .Where(x => enterpriseIds.Contains(x.Id))
        .OrderBy(x => x.Name)
        .Select(x => new EnterpriseTreeItemDto
        {
          Id = x.Id,
          Name = x.Name,
        })
        .ToArrayAsync(cancellationToken: cancellationToken);

      var structure = new EnterpriseStructureDto
      {
        Enterprises = enterprises,
        Sites = sites,
        Departments = departments,
        WorkCenters = workCenters,
        WorkCenterGroups = workCenterGroupDtos
      };

      return structure;
    }


    public EnterpriseStructureProvider(IDatabaseContext dbContext, IAvailabilitySettingsService availabilityService, IWorkCenterStaffGuard workCenterStaffGuard, IDateTimeOffsetProvider clock)
    {
      session = dbContext.Session;
      this.availabilityService = availabilityService;
      this.workCenterStaffGuard = workCenterStaffGuard;
      this.clock = clock;
    }
  }
}
