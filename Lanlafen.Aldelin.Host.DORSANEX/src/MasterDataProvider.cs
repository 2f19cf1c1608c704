/*
 * Assembles the work center cards, operator lists and operator cards shown to a master, limited to
 * the work centers that master may access. Each public method first asks the staff guard which
 * work centers the master holds the Master role for at the current clock time. It then narrows
 * that set by caller filters, by open registrations or by the operator's own assignments, and
 * passes the remaining ids to Get to build cards. For an operator card, open personal shifts are
 * gathered and per work center dictionaries of jobs, tickets, downtimes and requests are filled,
 * then merged by BuildOperatorCard. Queries run on the ORM session taken from the database context
 * in the constructor.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class MasterDataProvider
    {
        private readonly Session session;
        private readonly IDateTimeOffsetProvider clock;
        private readonly IEquipmentStaffService equipmentStaffService;
        private readonly IWorkCenterStaffGuard workCenterStaffGuard;
        private readonly MasterRegistrationService masterRegistrationService;
        private readonly ApprovalService approvalService;
        private readonly IUserStore userStore;

        /// <summary>
        /// The strict flag is passed through unchanged; callers use true when only open master
        /// registrations should count.
        /// </summary>
        private long[] GetAccessibleWorkCenterIds(string masterSid, bool strict) =>
            this.workCenterStaffGuard.GetAccessibleWorkCenterIds(masterSid, EquipmentStaffRole.Master, this.clock.Now, strict);

        /// <summary>
        /// Runs two queries per work center, so cost grows with the dictionary size. The count is
        /// capped at 100: for example, 30 open downtimes plus 80 that ended after the start give
        /// 110, and the final Take(100) reports 100.
        /// </summary>
        private Dictionary<long, int> GetDowntimesCountForWorkCenters(Dictionary<long, DateTimeOffset> startByWorkCenter)
        {
            var map = new Dictionary<long, int>();

            foreach (var (workCenterId, start) in startByWorkCenter)
            {
                // Approved downtimes that are still open, meaning they have no end date.
                var started = this.session.Query.All<DowntimeReason>()
                    .Where(x => x.Equipment.Id == workCenterId)
                    .Where(x => x.Status == DowntimeReasonStatus.Approved)
                    .Where(x => x.EndDate == null)
                    .OrderByDescending(x => x.StartDate)
                    .Take(100)
                    .Select(x => x.StartDate)
                    .ToArray();

                // Approved downtimes that ended at or after the given start, which the caller sets
                // to the latest shift start at that work center.
                var planned = this.session.Query.All<DowntimeReason>()
                    .Where(x => x.Equipment.Id == workCenterId)
                    .Where(x => x.Status == DowntimeReasonStatus.Approved)
                    .Where(x => x.EndDate >= start)
                    .OrderByDescending(x => x.StartDate)
                    .Take(100)
                    .Select(x => x.StartDate)
                    .ToArray();

                var count = started.Concat(planned).OrderByDescending(x => x).Take(100).Count();

                map[workCenterId] = count;
            }

            return map;
        }

        private readonly TicketStageType[] importantStageTypes = [
            TicketStageType.New,
            TicketStageType.ExecutionImpossible,
            TicketStageType.ExecutionRefused,
            TicketStageType.CompletedByExecutor,
            TicketStageType.RefusedByAuthor,
        ];
        /// <summary>
        /// Makes one approval service call per id, each at the current clock time. ToDictionary
        /// throws on repeated ids, so callers pass distinct ids.
        /// </summary>
        private Dictionary<long, int> GetRequestsCount(long[] workCenterIds, string masterUserSid) =>
            workCenterIds.ToDictionary(x => x, x => this.approvalService.GetPendingCountForMaster(masterUserSid, x, clock.Now));

        public MasterDataProvider(IDatabaseContext dbContext, IDateTimeOffsetProvider clock, IEquipmentStaffService equipmentStaffService, IWorkCenterStaffGuard workCenterStaffGuard,
            MasterRegistrationService masterRegistrationService, ApprovalService approvalService, IUserStore userStore)
        {
            // The session is read once here and reused by every query in this class.
            this.session = dbContext.Session;
            this.clock = clock;
            this.equipmentStaffService = equipmentStaffService;
            this.workCenterStaffGuard = workCenterStaffGuard;
            this.masterRegistrationService = masterRegistrationService;
            this.approvalService = approvalService;
            this.userStore = userStore;
        }

        /// <summary>
        /// Walks up the owner chain and returns the department itself first, then each owner in
        /// turn. It stops when an id is absent from the map or its owner is null. For example, the
        /// map {5→3, 3→null} starting at 5 gives [5, 3].
        /// </summary>
        private static long[] GetParentDepartmentIds(long departmentId,
            Dictionary<long, long?> departmentOwnerMap)
        {
            var result = new List<long>();
            var current = departmentId;

            while (true)
            {
                result.Add(current);

                if (!departmentOwnerMap.TryGetValue(current, out var ownerId) || ownerId is null)
                    break;

                current = ownerId.Value;
            }

            return result.ToArray();
        }

        public IEnumerable<WorkCenterCard> GetWorkCentersCards(string masterSid, bool onlyOpenMasterRegistrations, long[] workCenterIds)
        {
            // onlyOpenMasterRegistrations becomes the guard's strict flag.
            var accessibleWorkCenterIds = this.GetAccessibleWorkCenterIds(masterSid, onlyOpenMasterRegistrations);

            // A null or empty filter means no narrowing. Ids in the filter that the master cannot
            // access are dropped by the intersection.
            if (workCenterIds is { Length: > 0 })
                accessibleWorkCenterIds = accessibleWorkCenterIds.Intersect(workCenterIds).ToArray();

            return this.Get(accessibleWorkCenterIds, masterSid).OrderBy(x => x.WorkCenter.Name);
        }

        public IEnumerable<WorkCenterCard> GetAvailableWorkCentersForRegistrations(string masterSid, long[] workCenterIds)
        {
            // Not strict here, so the master's work centers count even without an open
            // registration, and those that already have one are then removed. For example,
            // accessible {1,2,3} with an open registration at 2 gives {1,3}, and the filter {3,4}
            // leaves {3}.
            var accessibleWorkCenterIds = this.GetAccessibleWorkCenterIds(masterSid, false);
            var workCenterIdsWithOpenRegistration = this.masterRegistrationService.GetOpenRegistrationsWorkCenters(masterSid).Select(x => x.Id).ToArray();
            var availableForRegistrationWorkCenterIds =
                accessibleWorkCenterIds.Except(workCenterIdsWithOpenRegistration).ToArray();

            if (workCenterIds is { Length: > 0 })
                availableForRegistrationWorkCenterIds = availableForRegistrationWorkCenterIds.Intersect(workCenterIds).ToArray();

            var retultt =  this.Get(availableForRegistrationWorkCenterIds, masterSid).OrderBy(x => x.WorkCenter.Name);

            return retultt;
        }

        public WorkCenterCard GetWorkCenterCard(string masterSid, long workCenterId)
        {
            // Returns null rather than a card when the work center is outside the strict
            // accessible set. Otherwise First relies on Get producing a card for the single id.
            var accessibleWorkCenterIds = this.GetAccessibleWorkCenterIds(masterSid, strict: true);

            if (!accessibleWorkCenterIds.Contains(workCenterId))
                return null!;

            return this.Get([workCenterId], masterSid).First();
        }

        public PersonnelWithPositionInfoDto[] GetAvailableOperatorsForShift(string masterSid, long? workCenterId)
        {
            // With a specific work center, the guard checks the master's strict role on it before
            // any operators are read.
            if (workCenterId.HasValue)
            {
                this.workCenterStaffGuard.EnsureHasRoleForWorkCenter(masterSid, workCenterId.Value, EquipmentStaffRole.Master,
                    this.clock.Now, strict: true);

                return this.GetAvailableOperatorsForShift([workCenterId.Value]);
            }

            var accessibleWorkCenterIds = this.GetAccessibleWorkCenterIds(masterSid, strict: true);

            // Returns early so the overload is not queried with an empty id list.
            if (accessibleWorkCenterIds.Length == 0)
                return Array.Empty<PersonnelWithPositionInfoDto>();

            return this.GetAvailableOperatorsForShift(accessibleWorkCenterIds);
        }

        public PersonnelWithPositionInfoDto[] GetMechanics(string masterSid, long workCenterId)
        {
            // Only the master's role on this work center is checked; mechanics are read for this
            // work center alone.
            this.workCenterStaffGuard.EnsureHasRoleForWorkCenter(masterSid, workCenterId, EquipmentStaffRole.Master, clock.Now, strict: true);

            return this.session.Query.All<EquipmentStaff>()
                .Where(x => x.StaffRole == EquipmentStaffRole.Mechanic)
                .Where(x => x.Equipment.Id == workCenterId)
                .Select(x => new { x.Staff.Id, x.Staff.SID, x.Staff.DisplayName, x.Staff.PersonnelNumber, PostionName = x.Staff.Position.Name })
                .AsEnumerable()
                .Distinct()
                .OrderBy(x => x.DisplayName)
                .Select(x => new PersonnelWithPositionInfoDto() { Id = x.Id, SID = x.SID, DisplayName = x.DisplayName, PersonnelNumber = x.PersonnelNumber ?? "", PositionName = x.PostionName  })
                .ToArray();
        }

        public IEnumerable<WorkCenterCard> GetAvailableWorkCentersForOperatorShift(string masterSid, long operatorId)
        {
            var masterAvailableWorkCenterIds = this.GetAccessibleWorkCenterIds(masterSid, strict: true);

            if (masterAvailableWorkCenterIds.Length == 0)
            {
                return [];
            }

            // The operator is given by id, but the equipment staff service is looked up by SID, so
            // the SID is resolved through the user store first.
            var userInfo = this.userStore.GetUserInfo(operatorId, false);
            var operatorSid = userInfo.SID;

            var operatorWorkCenterIds = this.equipmentStaffService
                .GetWorkCenterIds(EquipmentStaffRole.Operator, operatorSid);

            if (operatorWorkCenterIds.Length == 0)
            {
                return [];
            }

            // Only work centers where the master has strict access and the operator holds the
            // Operator role produce cards. Each empty set along the way returns before further
            // lookups.
            var intersectedWorkCenterIds = masterAvailableWorkCenterIds.Intersect(operatorWorkCenterIds).ToArray();

            if (intersectedWorkCenterIds.Length == 0)
            {
                return [];
            }

            return this.Get(intersectedWorkCenterIds, masterSid)
                .OrderBy(x => x.WorkCenter.Name);
        }

        /// <summary>
        /// Every dictionary is indexed directly, so each must contain every work center id
        /// appearing in the shifts, or a KeyNotFoundException follows. Ticket and request sums run
        /// over shifts, while the downtime sum runs over distinct work centers. Job is the first
        /// job listed for the shift's work center, or null when there is none.
        /// </summary>
        private static OperatorCard BuildOperatorCard(long operatorId, string displayName, string personnelNumber,
            IEnumerable<ShiftInfo> shifts, Dictionary<long, (IdNameModel, IdNameModel, IdNameModel[], bool, bool, long[])> workCenters,
            Dictionary<long, List<WorkCenterCard.WorkCenterCardJobInfo>> jobs, Dictionary<long, MasterTicketCountDto>ticketsCount,
            Dictionary<long, int>downtimesCount, Dictionary<long, int>requestsCount)
        {
            var arrayShifts = shifts.ToArray();
            var ticketsCountSum = arrayShifts.Sum(x => ticketsCount[x.WorkCenterId].TicketsCount);
            var importantTicketsCountSum = arrayShifts.Sum(x => ticketsCount[x.WorkCenterId].ImportantTicketsCount);
            var workCenterIds = arrayShifts.Select(x => x.WorkCenterId).Distinct().ToArray();

            return new OperatorCard()
            {
                Operator = new OperatorCard.OperatorInfo() { Id = operatorId, Name = displayName, PersonnelNumber = personnelNumber},
                Shifts = arrayShifts.Select(x => new OperatorCard.PersonalShiftInfo()
                {
                    Id = x.Id,
                    Start = x.Start,
                    WorkCenter = workCenters[x.WorkCenterId].Item1,
                    Job = jobs[x.WorkCenterId].FirstOrDefault(),
                    IsOutsideMasterRegistration = x.IsOutsideMasterRegistration,
                })
                   .OrderBy(x => x.WorkCenter.Name)
                   .ToArray(),
                Issues = new()
                {
                    DowntimesCount = workCenterIds.Select(x => downtimesCount[x]).Sum(),
                    TicketsCount = new()
                    {
                        TicketsCount = ticketsCountSum,
                        ImportantTicketsCount = importantTicketsCountSum
                    },
                    RequestsCount = arrayShifts.Select(x => requestsCount[x.WorkCenterId]).Sum()
                }
            };
        }

        public OperatorCard GetOperatorCard(string masterSid, long operatorId)
        {
            var masterAvailableWorkCenterIds = this.GetAccessibleWorkCenterIds(masterSid, strict: true);


            // First throws when no user has this id.
            var user = Query.All<DorsanexUser>().Where(x => x.Id == operatorId).Select(x => new { x.DisplayName, x.PersonnelNumber }).First();


            // Only open shifts, those with no end, are considered.
            var workCenterShifts = this.session.Query.All<PersonalShift>()
                .Where(x => x.Employee.Id == operatorId)
                .Where(x => x.End == null)
                .Select(x => new { x.Id, x.Start, WorkCenterId = x.Equipment.Id })
                .ToArray();

            // When none of the operator's open shifts is at a work center the master can access, a
            // card with no shifts and zero counts is returned, and no per work center data is
            // loaded.
            if (workCenterShifts.Length == 0 || !workCenterShifts.Any(x=>masterAvailableWorkCenterIds.Contains(x.WorkCenterId)))
            {
                return new()
                {
                    Operator = new OperatorCard.OperatorInfo { Id = operatorId, Name = user.DisplayName, PersonnelNumber = user.PersonnelNumber},
                    Shifts = [],
                    Issues = new()
                    {
                        DowntimesCount = 0,
                        TicketsCount = new()
                        {
                            TicketsCount = 0,
                            ImportantTicketsCount = 0
                        },
                        RequestsCount = 0
                    }
                };
            }

            // Once at least one shift is accessible, all open shifts are kept, and those outside
            // the master's strict set are flagged instead of dropped.
            var shifts = workCenterShifts.Select(x =>
                new ShiftInfo(x.Id, x.Start, x.WorkCenterId, !masterAvailableWorkCenterIds.Contains(x.WorkCenterId)))
                .ToArray();

            var workCenterIds = shifts.Select(x => x.WorkCenterId).Distinct().ToArray();

            var jobs = this.GetJobs(workCenterIds);

            var ticketsCount = this.GetTicketsCount(workCenterIds);

            // Each work center's downtime window starts at its latest shift start. For example,
            // two open shifts at one work center use the later of their two starts.
            var downtimesCount = this.GetDowntimesCountForWorkCenters(
                shifts
                    .GroupBy(x => x.WorkCenterId)
                    .ToDictionary(x => x.Key, x => x.Max(s=>s.Start)));

            var requestsCount = this.GetRequestsCount(workCenterIds, masterSid);

            var workCenters = this.GetWorkCenters(workCenterIds);

            return BuildOperatorCard(operatorId, user.DisplayName, user.PersonnelNumber, shifts, workCenters, jobs, ticketsCount, downtimesCount, requestsCount);
        }

        /// <summary>
        /// IsOutsideMasterRegistration is true when the shift's work center is not in the master's
        /// strict accessible set at the time the card was built.
        /// </summary>
        private sealed record ShiftInfo(long Id, DateTimeOffset Start, long WorkCenterId,
            bool IsOutsideMasterRegistration);
    }
}
