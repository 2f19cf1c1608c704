/*
 * Opens, closes, moves and queries operators' personal shifts on work centers, checking staff
 * roles at a given timestamp. Every query starts from GetShifts, and an open shift is one whose
 * End is null. OpenShifts and MoveShift go through OpenShiftInner, and CloseShifts and MoveShift
 * go through CloseShiftInner. These inner methods change entities but never notify anyone. Each
 * public method that changes shifts notifies PersonalShiftNotificationService once, after its loop
 * has finished. When a shift is opened or closed by someone other than its employee, that user
 * must hold the foreman role.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class PersonalShiftService(
    IDatabaseContext dbContext,
    PersonalShiftMapper personalShiftMapper,
    IEquipmentStaffService equipmentStaffService,
    IUserStore userStore,
    IWorkCenterStaffGuard workCenterStaffGuard,
    IEquipmentDataService equipmentDataService,
    PersonalShiftNotificationService personalShiftNotificationService) : IPersonalShiftService
{
    /// <summary>
    /// Every other read query builds on this mapped query, so the filters below run against the
    /// DTO's End, Operator and WorkCenter members.
    /// </summary>
    private IQueryable<PersonalShiftDto> GetShifts()
    {
        var query = dbContext.Session.Query.All<PersonalShift>();
        var result = personalShiftMapper.Map(query);
        return result;
    }

    private PersonalShiftDto OpenShiftInner(
        long workCenterId,
        long operatorId,
        long openById,
        DateTimeOffset timestamp,
        bool closeExisting)
    {
        // An unknown work center id throws EquipmentNotFoundException before any user lookup or
        // role check is made.
        var workCenter = dbContext.Session.Query.SingleOrDefault<Equipment>(workCenterId)
            ?? throw new EquipmentNotFoundException(workCenterId);

        var operatorUser = userStore.GetUser<DorsanexUser>(operatorId);
        var openBy = userStore.GetUser<DorsanexUser>(openById);

        // If the opener is not the operator, both users are checked: the operator must hold the
        // operator role and the opener the foreman role, passing an extra true argument. Otherwise
        // only the operator role is checked.
        if (openBy != operatorUser)
        {
            workCenterStaffGuard.EnsureHasRoleForWorkCenter(
                operatorUser.SID,
                workCenterId,
                EquipmentStaffRole.Operator,
                timestamp);

            workCenterStaffGuard.EnsureHasRoleForWorkCenter(
                openBy.SID,
                workCenterId,
                EquipmentStaffRole.Foreman,
                timestamp,
                true);
        }
        else
        {
            workCenterStaffGuard.EnsureHasRoleForWorkCenter(
                openBy.SID,
                workCenterId,
                EquipmentStaffRole.Operator,
                timestamp);
        }

        // Loads every open shift on this work center for all employees, so the checks below can
        // see both the operator's own shift and other people's shifts.
        var openedShifts = dbContext.Session.Query
            .All<PersonalShift>()
            .Where(x => x.Equipment == workCenter && x.End == null)
            .ToArray();

        // An open shift of this operator here always throws, even when closeExisting is true,
        // because this check runs before anything is closed.
        if (openedShifts.Any(x => x.Employee.Id == operatorId))
        {
            throw new PersonalShiftAlreadyOpenedExceptions(workCenter, operatorUser);
        }

        // Example: with two other shifts open, closeExisting false and AllowMultiplePersonalShifts
        // true, both stay open and a third one is created. With closeExisting true, all of them
        // are closed by openBy at the same timestamp.
        if (openedShifts.Length > 0)
        {
            if (closeExisting)
            {
                foreach (var existingShift in openedShifts)
                {
                    existingShift.Close(openBy, timestamp);
                }
            }
            else if (!workCenter.AllowMultiplePersonalShifts)
            {
                var openedShift = openedShifts.First();
                throw new PersonalShiftAlreadyOpenedExceptions(workCenter, openedShift.Employee);
            }
        }

        // The new shift is built with the session passed in, and the DTO returned is mapped from
        // this new entity.
        var shift = new PersonalShift(dbContext.Session, workCenter, operatorUser, openBy, timestamp);

        return personalShiftMapper.Map(shift);
    }

    private void CloseShiftInner(PersonalShift personalShift, DorsanexUser closeBy, DateTimeOffset timestamp)
    {
        // Closing one's own shift needs the operator role. Closing another employee's shift needs
        // the foreman role, with the same extra true argument used when opening a shift for
        // someone else.
        if (personalShift.Employee.Id == closeBy.Id)
        {
            workCenterStaffGuard.EnsureHasRoleForWorkCenter(
                closeBy.SID,
                personalShift.Equipment.Id,
                EquipmentStaffRole.Operator,
                timestamp);
        }
        else
        {
            workCenterStaffGuard.EnsureHasRoleForWorkCenter(
                closeBy.SID,
                personalShift.Equipment.Id,
                EquipmentStaffRole.Foreman,
                timestamp,
                true);
        }

        personalShift.Close(closeBy, timestamp);
    }

    public IQueryable<PersonalShiftDto> GetOpenShifts()
    {
        return GetShifts().Where(x => x.End == null);
    }

    public PersonalShiftDto[] GetOpenShifts(long[] workCenterIds)
    {
        return GetOpenShifts()
            .Where(x => workCenterIds.Contains(x.WorkCenter.Id))
            .ToArray();
    }

    /// <summary>
    /// Open shifts on the work centers where the user is an operator.
    /// </summary>
    public IQueryable<PersonalShiftDto> GetCurrentShiftsVisibleToOperator(string employeeSid)
    {
        // Work center ids here come from staff assignments with no timestamp, unlike the guard
        // checks used when opening.
        var workCenterIds = equipmentStaffService.GetWorkCenterIds(EquipmentStaffRole.Operator, employeeSid);
        return GetOpenShifts().Where(x => workCenterIds.Contains(x.WorkCenter.Id));
    }

    public PersonalShiftDto[] GetOpenUserShifts(long userId)
    {
        return GetOpenShifts()
            .Where(x => x.Operator.Id == userId)
            .ToArray();
    }

    public IDisposable Subscribe(Func<PersonalShiftsUpdated, bool> filter, Action<PersonalShiftsUpdated> action) =>
        personalShiftNotificationService.Subscribe(filter, action);

    public PersonalShiftDto GetOpenUserShift(long userId, long workCenterId)
    {
        return GetOpenShifts()
            .Where(x => x.Operator.Id == userId)
            .Where(x => x.WorkCenter.Id == workCenterId)
            .FirstOrDefault();
    }

    /// <summary>
    /// Возвращает машины, на которых пользователь является машинистом, вместе с его открытыми на них сменами.
    /// </summary>
    /// <param name="employeeSid">SID пользователя</param>
    /// <returns>Машины, на которых пользователь в роли машиниста.</returns>
    public EquipmentWithShift[] GetAvailableEquipment(string employeeSid)
    {
        var workCentersForMachinist = equipmentStaffService.GetWorkCenters(EquipmentStaffRole.Operator, employeeSid);

        // ToDictionary throws on a duplicate key, so this relies on each operator having at most
        // one open shift per work center, which OpenShiftInner enforces.
        var openedShiftByWorkCenterId = GetShifts()
            .Where(x => x.Operator.SID == employeeSid)
            .Where(x => x.End == null)
            .ToDictionary(s => s.WorkCenter.Id, s => s);

        var result = workCentersForMachinist
            .Select(x => new EquipmentWithShift
            {
                Id = x.Id,
                Name = x.Name,
                PersonalShift = openedShiftByWorkCenterId.GetValueOrDefault(x.Id)
            }).ToArray();
        return result;
    }

    public List<PersonalShiftDto> OpenShifts(
        IReadOnlyCollection<long> workCenterIds,
        long operatorId,
        long openByUserId,
        DateTimeOffset start,
        bool closeExisting)
    {
        var result = new List<PersonalShiftDto>();
        // Work centers are opened one at a time. If one throws, the loop stops, no notification is
        // sent, and shifts opened earlier in the loop are not undone here.
        foreach (var workCenterId in workCenterIds)
        {
            result.Add(OpenShiftInner(workCenterId, operatorId, openByUserId, start, closeExisting));
        }

        // The requested ids are sent exactly as they were passed in, once, after all the openings.
        personalShiftNotificationService.NotifyUpdatedOnWorkCenters(workCenterIds);
        return result;
    }

    public void CloseShifts(IReadOnlyCollection<long> shiftIds, long closeById, DateTimeOffset end)
    {
        var closeBy = userStore.GetUser<DorsanexUser>(closeById);
        // Ids that match no shift are skipped without error, and a repeated id still gives each
        // shift only once, because the query filters entities.
        var shifts = dbContext.Session.Query
            .All<PersonalShift>()
            .Where(x => shiftIds.Contains(x.Id))
            .ToArray();

        // A failed role check on any shift stops the loop, so shifts later in the list stay open
        // and no notification is sent.
        foreach (var shift in shifts)
        {
            CloseShiftInner(shift, closeBy, end);
        }

        // As when opening, subscribers are notified once for the whole batch.
        personalShiftNotificationService.NotifyUpdatedOnWorkCenters(shifts.Select(x => x.Equipment.Id).Distinct().ToArray());
    }

    public void CloseUserShifts(long userId, long closeByUserId, DateTimeOffset end)
    {
        // The user's open shift ids are collected and passed on, so roles are checked for each
        // shift against closeByUserId. If the user has no open shifts, the notification is still
        // sent, with an empty id array.
        var openedShifts = GetOpenShifts()
            .Where(x => x.Operator.Id == userId)
            .Select(x => x.Id)
            .ToArray();

        CloseShifts(openedShifts, closeByUserId, end);
    }

    public void MoveShift(long shiftId, long moveToWorkCenterId, long moveByUserId, DateTimeOffset timestamp)
    {
        var shift = dbContext.Session.Query.Single<PersonalShift>(shiftId);
        // The old work center is captured before closing so that it can be included in the
        // notification.
        var moveFromWorkCenterId = shift.Equipment.Id;

        var moveBy = userStore.GetUser<DorsanexUser>(moveByUserId);
        // Closing comes first because OpenShiftInner rejects an operator who still has an open
        // shift on the target. Passing closeExisting true also closes other employees' shifts on
        // the target work center.
        CloseShiftInner(shift, moveBy, timestamp);
        OpenShiftInner(moveToWorkCenterId, shift.Employee.Id, moveByUserId, timestamp, true);

        // Distinct sends a single id when the source and target are the same work center.
        personalShiftNotificationService.NotifyUpdatedOnWorkCenters(new[] { moveFromWorkCenterId, moveToWorkCenterId }
            .Distinct().ToArray());
    }
}
