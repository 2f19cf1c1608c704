/*
 * Reads and opens master shift registrations on work centers, which are Equipment entities,
 * through the ORM's Query API. A registration counts as open while its End is null. The read
 * methods filter open registrations by equipment or by master SID and project them into DTOs.
 * OpenRegistrations handles each distinct work center id in ascending order. For each one it
 * checks the user's Master role, locks the equipment, and then either closes other open
 * registrations or rejects the call. It then creates a new registration, and after the loop it
 * publishes one change event carrying all the ids.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{

    public class MasterRegistrationService
    {
        private readonly IEquipmentDataService equipmentDataService;
        private readonly IWorkCenterStaffGuard workCenterStaffGuard;
        private readonly IUserStore userStore;
        private readonly MasterRegistrationNotificationService notifier;


        /// <summary>
        /// Returns the master of an open registration on the equipment, or null when none is open.
        /// When several are open (possible if AllowMultipleMasterRegistrations is set), no ordering
        /// is applied, so which master comes back is not fixed by this query.
        /// </summary>
        public PersonnelWithPositionInfoDto GetCurrentMaster(long equipmentId)
        {
            var query = Query.All<MasterRegistration>()
                .Where(x => x.Equipment.Id == equipmentId)
                .Where(x => x.End == null);
            return query
                .Select(x => new PersonnelWithPositionInfoDto()
                {
                    Id = x.Master.Id,
                    SID = x.Master.SID,
                    DisplayName = x.Master.DisplayName,
                    PersonnelNumber = x.Master.PersonnelNumber,
                    PositionName = x.Master.Position.Name
                })
                .FirstOrDefault();
        }

        /// <summary>
        /// Returns user's open master shifts
        /// </summary>
        /// <param name="userSid">User SID</param>
        /// <returns>Array of user's open master shifts registrations</returns>
        public MasterRegistrationDto[] GetOpenRegistrations(string userSid)
        {
            var query = Query.All<MasterRegistration>()
                .Where(x => x.Master.SID == userSid)
                .Where(x => x.End == null);

            return query
                .Select(x => new MasterRegistrationDto()
                {
                    Id = x.Id,
                    Master = new PersonnelWithPositionInfoDto()
                    {
                        Id = x.Master.Id,
                        SID = x.Master.SID,
                        DisplayName = x.Master.DisplayName,
                        PersonnelNumber = x.Master.PersonnelNumber,
                        PositionName = x.Master.Position.Name
                    },
                    AssignedBy = new PersonnelWithPositionInfoDto()
                    {
                        Id = x.AssignedBy.Id,
                        SID = x.AssignedBy.SID,
                        DisplayName = x.AssignedBy.DisplayName,
                        PersonnelNumber = x.AssignedBy.PersonnelNumber,
                        PositionName = x.AssignedBy.Position.Name
                    },
                    UnassignedBy = x.UnassignedBy == null ? null : new PersonnelWithPositionInfoDto()
                    {
                        Id = x.UnassignedBy.Id,
                        SID = x.UnassignedBy.SID,
                        DisplayName = x.UnassignedBy.DisplayName,
                        PersonnelNumber = x.UnassignedBy.PersonnelNumber,
                        PositionName = x.UnassignedBy.Position.Name
                    },
                    WorkCenter = new IdNameModel()
                    {
                        Id = x.Equipment.Id,
                        Name = x.Equipment.Name
                    },
                    Start = x.Start,
                    End = x.End
                })
                .ToArray();
        }

        /// <summary>
        /// Returns work centers of user's open master shifts
        /// </summary>
        /// <param name="userSid">User SID</param>
        /// <returns>
        /// Array of user's open master shifts registrations work centers
        /// </returns>
        public IdNameModel[] GetOpenRegistrationsWorkCenters(string userSid)
        {
            // Uses the same open filter as GetOpenRegistrations but returns only the work center
            // id and name, sorted by work center name.
            return Query.All<MasterRegistration>()
                .Where(x => x.Master.SID == userSid)
                .Where(x => x.End == null)
                .OrderBy(x => x.Equipment.Name)
                .Select(x => new IdNameModel
                {
                    Id = x.Equipment.Id,
                    Name = x.Equipment.Name
                })
                .ToArray();
        }

        /// <summary>
        /// Opens a master shift for the user on every listed work center. It throws
        /// InvalidOperationException if the user already has an open shift on one of them. It also
        /// throws if another master is open there, closeExisting is false and the work center
        /// disallows multiple masters.
        /// </summary>
        public void OpenRegistrations(string masterUserSid, long[] workCenterIds, DateTimeOffset timestamp, bool closeExisting)
        {
            // The user is fetched once and reused as the closer of existing shifts and in each new
            // registration.
            var user = userStore.GetUserBySid<DorsanexUser>(masterUserSid, false);
            // Removing duplicates stops a repeated id from failing the already-open check on its
            // second pass, so {7, 3, 7} becomes {3, 7}. Sorting means two calls touching the same
            // work centers take their locks in the same order.
            var orderedIds = workCenterIds.Distinct().OrderBy(x => x).ToArray();
            foreach (var workCenterId in orderedIds)
            {
                workCenterStaffGuard.EnsureHasRoleForWorkCenter(
                    masterUserSid,
                    workCenterId,
                    EquipmentStaffRole.Master,
                    timestamp,
                    false);

                var workCenter = Query.Single<Equipment>(workCenterId);
                // Locking with Wait blocks until the equipment is free, so concurrent openings on
                // one work center are serialized before its open registrations are read.
                workCenter.Lock(LockMode.Update, LockBehavior.Wait);

                var query = Query.All<MasterRegistration>()
                    .Where(x => x.Equipment.Id == workCenterId)
                    .Where(x => x.End == null);

                // Materialized once, so the same snapshot is both checked for the user and
                // iterated below.
                var currentAssignments = query.ToArray();

                var isAlreadyOpen = currentAssignments
                    .Any(registration =>
                        registration.Master.SID == masterUserSid);

                // The user's own open shift is rejected even when closeExisting is true; closing
                // applies only to other masters.
                if (isAlreadyOpen)
                {
                    throw new InvalidOperationException(
                        $"User {masterUserSid} already has an open master shift on work center {workCenter.Name}"
                    );
                }

                // With closeExisting, every other open registration is closed by this user at the
                // timestamp. Without it, one other open registration is enough to throw unless
                // multiple masters are allowed. For example, two open shifts, closeExisting false
                // and AllowMultiple true leave both open and add a third.
                foreach (var assignment in currentAssignments)
                {
                    if (closeExisting)
                    {
                        assignment.Close(user, timestamp);
                        continue;
                    }

                    if (!workCenter.AllowMultipleMasterRegistrations)
                    {
                        throw new InvalidOperationException(
                            $"Another master already has an open shift on work center {workCenter.Name}"
                        );
                    }
                }

                // The user fills both person arguments of the new registration together with the
                // locked work center and timestamp. The returned object is not kept.
                _ = new MasterRegistration(user, user, workCenter, timestamp);
            }
            // Sent only after every work center succeeded, because any throw above skips it. It
            // carries the deduplicated, sorted ids.
            notifier.Notify(new MasterRegistrationChanged()
            {
                WorkCenterIds = orderedIds
            });
        }

        public MasterRegistrationService(
            IEquipmentDataService equipmentDataService,
            IWorkCenterStaffGuard workCenterStaffGuard,
            IUserStore userStore,
            MasterRegistrationNotificationService notifier
        )
        {
            this.equipmentDataService = equipmentDataService;
            this.workCenterStaffGuard = workCenterStaffGuard;
            this.userStore = userStore;
            this.notifier = notifier;
        }
    }
}
