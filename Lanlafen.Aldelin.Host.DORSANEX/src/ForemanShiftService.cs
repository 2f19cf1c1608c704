/*
 * Reads and changes foreman shifts, where a shift whose End is null counts as open on its work
 * center. Queries run through the database session and project shifts into DTOs, and the
 * work-center overload of GetOpenShifts reuses the per-foreman overload. OpenShifts and
 * CloseShifts resolve the acting user, check the foreman role per work center at the given
 * timestamp, change the shifts, and then notify subscribers once with the affected work center
 * ids. OpenShifts locks each work center in ascending id order before reading its open shifts.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ForemanShiftService(
    IDatabaseContext dbContext,
    IEquipmentDataService equipmentDataService,
    IWorkCenterStaffGuard workCenterStaffGuard,
    IUserStore userStore,
    ForemanShiftNotificationService notifier)
{
    /// <summary>
    /// FirstOrDefault with no ordering: null when the work center has no open shift, and when
    /// several foremen are open on it, which one comes back is not fixed by this query.
    /// </summary>
    public PersonnelWithPositionInfoDto? GetCurrentForeman(long equipmentId) =>
        dbContext.Session.Query
            .All<ForemanShift>()
            .Where(x => x.WorkCenter.Id == equipmentId)
            .Where(x => x.End == null)
            .Select(x => new PersonnelWithPositionInfoDto
            {
                Id = x.Foreman.Id,
                SID = x.Foreman.SID,
                DisplayName = x.Foreman.DisplayName,
                PersonnelNumber = x.Foreman.PersonnelNumber,
                PositionName = x.Foreman.Position.Name
            })
            .FirstOrDefault();

    /// <summary>
    /// End is filtered to null, so every returned DTO has End null; ClosedBy is still null-checked
    /// because it is projected as an optional person.
    /// </summary>
    public ForemanShiftDto[] GetOpenShifts(string userSid)
        => dbContext.Session.Query
            .All<ForemanShift>()
            .Where(x => x.Foreman.SID == userSid)
            .Where(x => x.End == null)
            .Select(x => new ForemanShiftDto
            {
                Id = x.Id,
                Foreman = new PersonnelWithPositionInfoDto
                {
                    Id = x.Foreman.Id,
                    SID = x.Foreman.SID,
                    DisplayName = x.Foreman.DisplayName,
                    PersonnelNumber = x.Foreman.PersonnelNumber,
                    PositionName = x.Foreman.Position.Name
                },
                OpenedBy = new PersonnelWithPositionInfoDto
                {
                    Id = x.OpenedBy.Id,
                    SID = x.OpenedBy.SID,
                    DisplayName = x.OpenedBy.DisplayName,
                    PersonnelNumber = x.OpenedBy.PersonnelNumber,
                    PositionName = x.OpenedBy.Position.Name
                },
                ClosedBy = x.ClosedBy == null
                    ? null
                    : new PersonnelWithPositionInfoDto
                    {
                        Id = x.ClosedBy.Id,
                        SID = x.ClosedBy.SID,
                        DisplayName = x.ClosedBy.DisplayName,
                        PersonnelNumber = x.ClosedBy.PersonnelNumber,
                        PositionName = x.ClosedBy.Position.Name
                    },
                WorkCenter = new IdNameModel
                {
                    Id = x.WorkCenter.Id,
                    Name = x.WorkCenter.Name
                },
                Start = x.Start,
                End = x.End
            })
            .ToArray();

    /// <summary>
    /// Open shifts on the given work centers, whoever the foreman.
    /// </summary>
    public ForemanShiftDto[] GetOpenShifts(long[] workCenterIds)
    {
        // Step one collects each foreman with an open shift on any requested center, once per SID;
        // for example, centers [1,2] with A open on 1 and 3 and B open on 2 give [A,B].
        var foremanSids = dbContext.Session.Query
            .All<ForemanShift>()
            .Where(x => workCenterIds.Contains(x.WorkCenter.Id))
            .Where(x => x.End == null)
            .Select(x => x.Foreman.SID)
            .Distinct()
            .ToArray();

        // Step two loads each foreman's open shifts with one query per SID and filters back to the
        // requested centers, so A's shift on 3 is dropped and the result is A@1 and B@2.
        return foremanSids
            .SelectMany(GetOpenShifts)
            .Where(x => workCenterIds.Contains(x.WorkCenter.Id))
            .ToArray();
    }

    /// <summary>
    /// Same filter as GetOpenShifts for one user, but returns only the work centers, sorted by
    /// name.
    /// </summary>
    public IdNameModel[] GetOpenShiftWorkCenters(string userSid)
        => dbContext.Session.Query
            .All<ForemanShift>()
            .Where(x => x.Foreman.SID == userSid)
            .Where(x => x.End == null)
            .OrderBy(x => x.WorkCenter.Name)
            .Select(x => new IdNameModel
            {
                Id = x.WorkCenter.Id,
                Name = x.WorkCenter.Name
            })
            .ToArray();

    public void OpenShifts(
        string foremanUserSid,
        long[] workCenterIds,
        DateTimeOffset timestamp,
        bool closeExisting)
    {
        // The resolved user is the new shift's foreman and also closes any displaced shifts below.
        var foreman = userStore.GetUserBySid<DorsanexUser>(foremanUserSid);

        // lock in order of worcenterIds, to protect against deadlocks. We want
        // the lock here, because we need to atomically check for existing open
        // foreman shifts
        var workCenterIdsInOrder = workCenterIds
            .Distinct()
            .OrderBy(x => x)
            .ToArray();

        foreach (var workCenterId in workCenterIdsInOrder)
        {
            // The role is checked at the given timestamp for each center before that center is
            // locked.
            workCenterStaffGuard.EnsureHasRoleForWorkCenter(
                foremanUserSid, workCenterId, EquipmentStaffRole.Foreman, timestamp);

            var workCenter = dbContext.Session.Query.Single<Equipment>(workCenterId);
            // An update lock with Wait blocks until other holders release the center, so the
            // open-shift read and the new shift below happen while this call holds it.
            workCenter.Lock(Orm.LockMode.Update, Orm.LockBehavior.Wait);

            var currentShifts = dbContext.Session.Query.All<ForemanShift>()
                .Where(x => x.WorkCenter.Id == workCenterId)
                .Where(x => x.End == null)
                .ToArray();

            // This check runs even when closeExisting is true, so reopening on a center where this
            // foreman is already open fails instead of replacing the shift.
            if (currentShifts.Any(shift => shift.Foreman?.SID == foremanUserSid))
            {
                throw new InvalidOperationException(
                    $"User {foremanUserSid} already has an open foreman shift " +
                    $"on work center {workCenter.Name}");
            }

            // With closeExisting, every other open shift on the center is closed at the timestamp.
            // Without it, any open shift fails the call unless the center allows multiple foremen,
            // in which case the loop does nothing.
            foreach (var shift in currentShifts)
            {
                if (closeExisting)
                {
                    shift.Close(foreman, timestamp);
                }
                else if (!workCenter.AllowMultipleForemanShifts)
                {
                    throw new InvalidOperationException(
                        "Another foreman already has an open shift on work center " +
                        workCenter.Name);
                }
            }

            // The same user is passed for both person arguments, and the timestamp becomes the
            // shift start.
            new ForemanShift(foreman, foreman, workCenter, timestamp);
        }

        // One notification covers all centers, with deduplicated ascending ids; it is not sent if
        // any center threw above.
        notifier.Notify(new ForemanShiftChanged { WorkCenterIds = workCenterIdsInOrder });
    }

    /// <summary>
    /// Closes the shifts at the timestamp on behalf of the user, who needs the foreman role on each
    /// shift's work center; subscribers are notified once for all the work centers.
    /// </summary>
    public void CloseShifts(string closeByUserSid, long[] foremanShiftIds, DateTimeOffset timestamp)
    {
        var closeBy = userStore.GetUserBySid<DorsanexUser>(closeByUserSid);
        // Ids with no matching shift are skipped without error, and there is no End filter, so
        // already closed shifts are passed to Close as well.
        var shifts = dbContext.Session.Query
            .All<ForemanShift>()
            .Where(x => foremanShiftIds.Contains(x.Id))
            .ToArray();

        foreach (var shift in shifts)
        {
            workCenterStaffGuard.EnsureHasRoleForWorkCenter(
                closeByUserSid, shift.WorkCenter.Id, EquipmentStaffRole.Foreman, timestamp);
            shift.Close(closeBy, timestamp);
        }

        // Centers shared by several shifts appear once. If no shift matched, subscribers still get
        // an empty list.
        notifier.Notify(new ForemanShiftChanged
        {
            WorkCenterIds = shifts.Select(x => x.WorkCenter.Id).Distinct().OrderBy(x => x).ToArray()
        });
    }
}
