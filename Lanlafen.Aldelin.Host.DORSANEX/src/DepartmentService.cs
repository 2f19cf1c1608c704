/*
 * Reads and maintains departments through the database session: single lookups and lists filtered
 * by the user's availability rights, creation, renaming, 3D model assignment and recursive
 * deletion. Create, change and delete each register a matching action with the structural unit
 * notifier after modifying the entity. GetSite and GetDepartment throw not-found exceptions when
 * the session returns no match.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DORSANEX.Core.Extensions;
using DORSANEX.Core.Grid;
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DepartmentService : IDepartmentService
  {
    private readonly IDatabaseContext databaseContext;
    private readonly IStructuralUnitNotifier structuralUnitNotifier;
    private readonly IAvailabilitySettingsService availabilitySettingsService;
    private readonly IEquipmentService equipmentService;

    /// <summary>
    /// A null userSid skips the rights check; otherwise HasNoRightsForDepartment is thrown unless
    /// AvailableForUser or HasItemsAvailableForUser is true.
    /// </summary>
    public DepartmentModel Get(long id, string userSid = null)
    {
      var department = GetDepartment(id);

      if (userSid != null
        && !availabilitySettingsService.AvailableForUser(department, userSid)
        && !availabilitySettingsService.HasItemsAvailableForUser(department, userSid))
      {
        throw new HasNoRightsForDepartment(department.Name);
      }

      // Groups joins the group names with a comma and a space, so groups A and B give "A, B". The
      // inherited fields stay false and empty unless Inherit is set.
      var result = new DepartmentModel
      {
        Id = department.Id,
        SiteId = department.Site.Id,
        OwnerDepartmentId = department.OwnerDepartment?.Id,
        Name = department.Name,
        Description = department.Description,
        ThreeDModelId = department.ThreeDModel?.Id,
        ThreeDModelName = department.ThreeDModel?.Name,
        ThreeDModelFileId = department.ThreeDModel?.OriginalModelFile?.Id,
        ThreeDModelFileName = department.ThreeDModel?.OriginalModelFile?.FileName,
        Path = department.Path,
        GroupIds = department.Groups.Select(x => x.Id).ToArray(),
        Groups = string.Join(", ", department.Groups.Select(gr => gr.Name)),
        Inherit = department.Inherit,
        AvailableToAll = department.AvailableToAll,
        InheritedAvailableToAll = false,
        InheritedGroups = string.Empty
      };

      if (department.Inherit)
      {
        // The as cast passes null for a parent that is not an IAvailableToTheGroupStructuralUnit;
        // a null settings result keeps the inherited defaults.
        var settings = availabilitySettingsService.GetAvailabilitySettings(department.ParentUnit as IAvailableToTheGroupStructuralUnit);
        result.InheritedAvailableToAll = settings?.AvailableToAll ?? false;
        result.InheritedGroups = settings != null ? string.Join(", ", settings.GroupNames) : string.Empty;
      }

      return result;
    }

    public GridRequestResult<DepartmentWithPath> GetGrid(string userSid, GridRequestOptions gridRequestOptions)
    {
      // All departments are loaded into memory so the per-department availability calls can run on
      // them. AsQueryable then lets the grid options apply to the visible list.
      var originDepartments = databaseContext.Session.Query.All<DORSANEXDepartment>().ToArray();
      var options = gridRequestOptions.ToFilterOptions(typeof(DORSANEXDepartment));

      var query = originDepartments
        .Where(x => availabilitySettingsService.AvailableForUser(x, userSid) || availabilitySettingsService.HasItemsAvailableForUser(x, userSid))
        .Select(x => new DepartmentWithPath { Id = x.Id, Name = x.Name, Path = x.ShortPath })
        .AsQueryable();

      var result = query.Options(options).ToArray();

      // TotalCount is filled only when RequireTotalCount is true, counting the rows that match
      // options.Filter alone; a null or false flag gives a null count.
      return new GridRequestResult<DepartmentWithPath>
      {
        Data = result,
        TotalCount = gridRequestOptions.RequireTotalCount.GetValueOrDefault()
          ? query.Where(options.Filter).Count()
          : default(int?)
      };
    }

    /// <summary>
    /// Uses the same availability filter as GetGrid; null ids returns every visible department,
    /// ordered by name.
    /// </summary>
    public DepartmentWithPath[] GetList(string userSid, IEnumerable<long> ids)
    {
      return databaseContext.Session.Query.All<DORSANEXDepartment>().ToArray()
        .Where(x => availabilitySettingsService.AvailableForUser(x, userSid)
          || availabilitySettingsService.HasItemsAvailableForUser(x, userSid))
        .WhereOnCondition(ids != null, x => x.Id.In(ids))
        .Select(e => new DepartmentWithPath { Id = e.Id, Name = e.Name, Path = e.ShortPath })
        .OrderBy(x => x.Name)
        .ToArray();
    }

    public void UpdateThreeDModel(long id, long? threeDModelId)
    {
      var department = GetDepartment(id);

      // A null threeDModelId clears the model; no action is registered for this change.
      department.ThreeDModel = threeDModelId.HasValue
        ? databaseContext.Session.Query.SingleOrDefault<ReferenceBookOfThreeDModel>(threeDModelId)
        : null;
    }

    public DepartmentInfoViewModel Add(DepartmentAddInputModel departmentModel)
    {
      var site = GetSite(departmentModel.SiteId);
      // Zero is treated like null and places the department directly under the site; any other id
      // must exist, or DepartmentNotFoundException is thrown.
      var ownerDepartment = departmentModel.OwnerDepartmentId.HasValue && departmentModel.OwnerDepartmentId != 0
        ? GetDepartment(departmentModel.OwnerDepartmentId.Value)
        : null;

      var department = new DORSANEXDepartment(site, ownerDepartment, departmentModel.Name) { Description = departmentModel.Description };
      // Validation follows construction because it reads the department's owner or site to find
      // the siblings, excluding the department itself.
      ValidateDepartmentName(department, departmentModel.Name);
      var actionDto = new DepartmentCreatedActionDto(department);

      structuralUnitNotifier.Register(actionDto);

      return new DepartmentInfoViewModel
      {
        Id = department.Id,
        Name = department.Name,
        Description = department.Description
      };
    }

    public DepartmentInfoViewModel Update(DepartmentInfoInputModel departmentModel)
    {
      var department = GetDepartment(departmentModel.Id);

      // The name is checked before it is assigned, so a duplicate leaves the name and description
      // unchanged.
      ValidateDepartmentName(department, departmentModel.Name);

      department.Name = departmentModel.Name;
      department.Description = departmentModel.Description;

      var actionDto = new DepartmentChangedActionDto(department);

      structuralUnitNotifier.Register(actionDto);

      return new DepartmentInfoViewModel
      {
        Id = department.Id,
        Name = department.Name,
        Description = department.Description
      };
    }

    /// <summary>
    /// Deletes depth-first: the equipment goes through the equipment service, then each child
    /// department by recursion, then the department itself, then its removal notice. With child C
    /// and grandchild G, notices are registered for G, then C, then the department.
    /// </summary>
    public void Delete(long departmentId)
    {
      var department = GetDepartment(departmentId);

      // The ids are copied into arrays so each loop runs over a fixed list even while removals
      // change the collections.
      foreach (var equipment in department.Equipments.Select(x => x.Id).ToArray())
      {
        equipmentService.Remove(equipment);
      }

      foreach (var departmentIdentifier in department.Departments.Select(x => x.Id).ToArray())
      {
        Delete(departmentIdentifier);
      }

      department.Remove();

      var actionDto = new DepartmentRemovedActionDto(departmentId);
      structuralUnitNotifier.Register(actionDto);
    }

    private Site GetSite(long id)
    {
      return databaseContext.Session.Query.SingleOrDefault<Site>(id) ?? throw new SiteNotFoundException();
    }

    private DORSANEXDepartment GetDepartment(long id)
    {
      return databaseContext.Session.Query.SingleOrDefault<DORSANEXDepartment>(id) ?? throw new DepartmentNotFoundException();
    }

    private static void ValidateDepartmentName(DORSANEXDepartment department, string departmentName)
    {
      // Siblings are the owner's child departments, or the site's departments when there is no
      // owner. Both names are lowercased, so "Line A" and "line a" collide.
      if ((department.OwnerDepartment != null ? department.OwnerDepartment.Departments : department.Site.Departments)
        .Where(x => x != department)
        .Any(x => x.Name.ToLower() == departmentName.ToLower()))
      {
        throw new DuplicateDepartmentNameException(departmentName);
      }
    }

    public DepartmentService(IDatabaseContext databaseContext, IStructuralUnitNotifier structuralUnitNotifier,
      IAvailabilitySettingsService availabilitySettingsService, IEquipmentService equipmentService)
    {
      this.databaseContext = databaseContext;
      this.structuralUnitNotifier = structuralUnitNotifier;
      this.availabilitySettingsService = availabilitySettingsService;
      this.equipmentService = equipmentService;
    }
  }
}
