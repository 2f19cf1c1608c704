/*
 * Decides whether a user may act in a work center for a staff role, and which work centers they
 * may act in. Both methods start from the staff service's assignments. When demandOpenedShift is
 * set, they also require a shift open at the timestamp: a personal shift for operators, only if
 * the settings demand it, and a foreman shift for foremen. The system account SID bypasses these
 * shift checks. In the ensure method it also skips the assignment check, while the list method
 * still limits it to assigned work centers.
 */
using System;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class WorkCenterStaffGuard: IWorkCenterStaffGuard
  {
    private const string SystemAccountSid = "BA79F2C8-B7A3-42BB-98FE-2D134888E5AF";

    private readonly IEquipmentStaffService equipmentStaffService;
    private readonly DorsanexSettings dorsanexSettings;
    private readonly IUserStore userStore;

    public void EnsureHasRoleForWorkCenter(string userSid, long workCenterId, EquipmentStaffRole role, DateTimeOffset timestamp, bool demandOpenedShift)
    {
      if (userSid == SystemAccountSid)
        return;

      // The assignment check runs first, so an unassigned user fails before any shift lookup.
      equipmentStaffService.EnsureEquipmentIsAvailableForStaff(workCenterId, userSid, role);

      if (role == EquipmentStaffRole.Operator && dorsanexSettings.OperatorMustOpenPersonalShift.Value && demandOpenedShift)
      {
        var user = userStore.GetUserInfoBySid(userSid);

        // A shift counts as open when it started at or before the timestamp and either has no end
        // or ends at or after it, both bounds inclusive.
        var hasLocalPersonalShift = Query.All<PersonalShift>()
          .Where(x => x.Equipment.Id == workCenterId)
          .Where(x => x.Employee.Id == user.Id)
          .Where(x => x.Start <= timestamp && (x.End == null || x.End >= timestamp))
          .Any();

        if (!hasLocalPersonalShift)
          throw new PersonalShiftMustBeOpenedException();
        return;
      }

      // Foremen are matched by SID directly, while operators are first resolved to a user id.
      if (role == EquipmentStaffRole.Foreman && demandOpenedShift)
      {
        var hasLocalForemanShift = Query.All<ForemanShift>()
          .Where(x => x.Foreman.SID == userSid)
          .Where(x => x.WorkCenter.Id == workCenterId)
          .Where(x => x.Start <= timestamp && (x.End == null || x.End >= timestamp))
          .Any();

        if (!hasLocalForemanShift)
          throw new InvalidOperationException($"No open foreman shift for work center {workCenterId}.");
      }
    }

    public long[] GetAccessibleWorkCenterIds(string userSid, EquipmentStaffRole role, DateTimeOffset timestamp, bool demandOpenedShift)
    {
      var workCenterIds = equipmentStaffService.GetWorkCenterIds(role, userSid);

      // The system account gets every assigned work center without the shift filter.
      if (userSid == SystemAccountSid)
        return workCenterIds;

      // These are the same conditions as in EnsureHasRoleForWorkCenter; when they hold, only
      // assigned work centers that also have a shift open at the timestamp remain.
      var requireShiftFilter = (role == EquipmentStaffRole.Operator && dorsanexSettings.OperatorMustOpenPersonalShift.Value && demandOpenedShift) || (role == EquipmentStaffRole.Foreman && demandOpenedShift);

      if (!requireShiftFilter)
        return workCenterIds;

      if (role == EquipmentStaffRole.Operator)
      {
        var user = userStore.GetUserInfoBySid(userSid);

        var shiftWorkCenterIds = Query.All<PersonalShift>()
          .Where(x => x.Employee.Id == user.Id)
          .Where(x => x.Start <= timestamp && (x.End == null || x.End >= timestamp))
          .Select(x => x.Equipment.Id)
          .Distinct()
          .ToArray();

        // For example, assigned work centers {1, 2, 3} with open shifts on {2, 4} give {2}.
        return workCenterIds.Intersect(shiftWorkCenterIds).ToArray();
      }

      if (role == EquipmentStaffRole.Foreman)
      {
        var shiftWorkCenterIds = Query.All<ForemanShift>()
          .Where(x => x.Foreman.SID == userSid)
          .Where(x => x.Start <= timestamp && (x.End == null || x.End >= timestamp))
          .Select(x => x.WorkCenter.Id)
          .Distinct()
          .ToArray();
        return workCenterIds.Intersect(shiftWorkCenterIds).ToArray();
      }

      return workCenterIds;
    }

    #region Constructors

    public WorkCenterStaffGuard(IEquipmentStaffService equipmentStaffService, DorsanexSettings dorsanexSettings, IUserStore userStore)
    {
      this.equipmentStaffService = equipmentStaffService;
      this.dorsanexSettings = dorsanexSettings;
      this.userStore = userStore;
    }

    #endregion Constructors
  }
}
