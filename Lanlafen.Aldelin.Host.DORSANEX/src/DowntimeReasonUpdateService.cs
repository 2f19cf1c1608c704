/*
 * Applies changes to downtime reasons on equipment state records, but only after checking that the
 * user may act on the equipment. Both public methods find the record's equipment and check that it
 * is available to the user. They then find the user's staff role on that equipment and validate it
 * through the two private helpers. UpdateAsync also locks reasons that started before a time limit
 * set by role, comparing stored and submitted reasons as sets of DowntimeReasonRecord values, then
 * passes the model to the downtime info service. MultipleUpdateAsync validates every tuple before
 * handing any of them to the autoclassification service.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using ResourceManager = Lanlafen.Aldelin.Host.Base.ResourceManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeReasonUpdateService : IDowntimeReasonUpdateService
    {
        private readonly IDatabaseContext dbContext;
        private readonly IDowntimeAutoclassificationService downtimeAutoclassificationService;
        private readonly DorsanexSettings dorsanexSettings;
        private readonly IAvailabilitySettingsService availabilitySettingsService;
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
        private readonly Lanlafen.Aldelin.Host.Security.ISecurityPermissionService securityPermissionService;
        private readonly IDowntimeInfoService downtimeInfoService;

        /// <summary>
        /// Checks every model in turn and throws on the first one that fails the equipment-access
        /// or staff checks; then each tuple's reason takes the model's reason and comment.
        /// </summary>
        public async Task MultipleUpdateAsync(MultipleDowntimeReasonSetterDto[] models, string userSid, CancellationToken cancellationToken)
        {
            var downtimeReasonIds =
                models.SelectMany(x => x.IdTuples).Select(x => x.DowntimeReasonId).ToHashSet();


            // All tuples are checked before any change is made, so one failing record stops the
            // whole batch with nothing handed on. Unlike UpdateAsync, no ManageDowntimes
            // permission lets a user skip the staff checks here.
            foreach (var x in models.SelectMany(m => m.IdTuples))
            {

                // The record's equipment id serves as the work center id for the access, role and
                // shift checks.
                var workCenterId = await this.dbContext
                    .Session.Query.All<EquipmentStateRecord>()
                    .Where(r => r.Id == x.RecordId)
                    .Select(r => r.Equipment.Id)
                    .SingleOrDefaultAsync(cancellationToken);

                if (!availabilitySettingsService.AvailableForUser(workCenterId, userSid))
                {
                    throw new HasNoRightsForEquipment(workCenterId);
                }

                var staffRole = await GetStaffRoleAsync(workCenterId, userSid, cancellationToken);

                await ValidateStaffAsync(staffRole, workCenterId, userSid, cancellationToken);
            }

            // Each tuple gets its own model's reason and comment, and tuples are handled one at a
            // time in model order.
            foreach (var model in models)
                foreach (var x in model.IdTuples)
                    await downtimeAutoclassificationService.HandleChangeDowntimeReasonAsync(x.DowntimeReasonId, model.ReferenceBookReasonsOfDowntimeId, model.OperatorComment);
        }

        public async Task<DowntimeInfoModel> UpdateAsync(long recordId, DowntimeInfoModel model, string userSid, CancellationToken cancellationToken)
        {
            // The permission flag is read once, up front. Users holding ManageDowntimes skip the
            // staff, shift and time-limit checks below.
            var record = new
            {
                recordId,
                model,
                isSubjectForeman = securityPermissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.ManageDowntimes)
            };

            var workCenterId = await this.dbContext
                .Session.Query.All<EquipmentStateRecord>()
                .Where(x => x.Id == record.recordId)
                .Select(x => x.Equipment.Id)
                .SingleOrDefaultAsync(cancellationToken);

            if (!availabilitySettingsService.AvailableForUser(workCenterId, userSid))
            {
                throw new HasNoRightsForEquipment(workCenterId);
            }

            if (!record.isSubjectForeman)
            {
                var staffRole = await GetStaffRoleAsync(workCenterId, userSid, cancellationToken);

                await ValidateStaffAsync(staffRole, workCenterId, userSid, cancellationToken);

                // The limit is counted in hours back from now. With a limit of 24 and a current
                // time of 12:00 Tuesday, minStart is 12:00 Monday.
                long allowedPeriod = staffRole == EquipmentStaffRole.Foreman
                    ? dorsanexSettings.ForemanAllowClassificationOfDowntimeByPeriod.Value
                    : dorsanexSettings.OperatorAllowClassificationOfDowntimeByPeriod.Value;

                var minStart = dateTimeOffsetProvider.Now.AddHours(-allowedPeriod);

                // Stored reasons are loaded by the model's Id and projected to
                // DowntimeReasonRecord, whose value equality lets the sets below compare reason,
                // start and end.
                var dbDts = await this.dbContext.Session.Query.All<DowntimeReason>()
                    .Where(x => x.DowntimeInfo.Id == record.model.Id).Select(x => new DowntimeReasonRecord(x.Reason.Id, x.StartDate, x.EndDate)).ToArrayAsync(cancellationToken);

                // Reasons that both started before minStart and ended by it are locked entirely,
                // so the submitted ones must match the stored ones exactly. An open reason has a
                // null EndDate, and the lifted comparison with null is false, so it never lands in
                // this set.
                var dbNotEndedReasonsSet = dbDts
                    .Where(x => x.StartDate < minStart && x.EndDate <= minStart)
                    .ToHashSet();

                var reasonsSet = record.model.Reasons.Where(x => x.StartDate < minStart && x.EndDate <= minStart)
                    .Select(x => new DowntimeReasonRecord(x.ReasonId, x.StartDate, x.EndDate))
                    .ToHashSet();

                if (!dbNotEndedReasonsSet.SetEquals(reasonsSet))
                {
                    throw new Exception(ResourceManager.GetString("allowedPeriodForClassifyingHasExpired"));
                }

                // Reasons that started before minStart but end after it, or are still open, may
                // only get a new end. EndDate is set to null on both sides so that only reason and
                // start are compared. With minStart 08:00, a 07:30–09:00 reason may change its
                // end, while one starting at 09:00 falls in neither set and is free to change.
                var dbEndedReasonsSet = dbDts
                    .Where(x => x.StartDate < minStart && (x.EndDate == null || x.EndDate > minStart))
                    .Select(x => x with { EndDate = null })
                    .ToHashSet();

                var reasonsEndedSet = record.model.Reasons.Where(x => x.StartDate < minStart && (x.EndDate == null || x.EndDate > minStart))
                    .Select(x => new DowntimeReasonRecord(x.ReasonId, x.StartDate, null))
                    .ToHashSet();

                if (!dbEndedReasonsSet.SetEquals(reasonsEndedSet))
                {
                    throw new Exception(ResourceManager.GetString("allowedPeriodForClassifyingHasExpired"));
                }
            }

            // Reached only when every check passed or the user holds the permission.
            return await downtimeInfoService.UpdateAsync(record.recordId, record.model);
        }

        private async Task<EquipmentStaffRole?> GetStaffRoleAsync(long workCenterId, string userSid, CancellationToken cancellationToken)
        {
            var roles = await
                dbContext.Session.Query.All<EquipmentStaff>()
                    .Where(x => x.Equipment.Id == workCenterId && x.Staff.SID == userSid)
                    .Select(x => x.StaffRole).ToHashSetAsync(cancellationToken);

            // Foreman wins over operator when the user holds both roles. Null means the user has
            // no staff entry with either role for this equipment.
            return
                roles.Contains(EquipmentStaffRole.Foreman) ? EquipmentStaffRole.Foreman :
                roles.Contains(EquipmentStaffRole.Operator) ? EquipmentStaffRole.Operator :
                null;
        }

        private async Task ValidateStaffAsync(EquipmentStaffRole? staffRole, long workCenterId, string userSid, CancellationToken cancellationToken)
        {
            // A null role means the user holds neither staff role on the equipment.
            if (staffRole is null)
            {
                throw new AccessDeniedException();
            }

            // Only operators must have an open personal shift, and only when the setting is on. An
            // open shift is one with no End for the same employee and equipment.
            if (staffRole == EquipmentStaffRole.Operator && dorsanexSettings.OperatorMustOpenPersonalShift.Value)
            {
                if ((await this.dbContext.Session.Query.All<PersonalShift>().AnyAsync(x => x.End == null
                                                                                           && x.Employee.SID == userSid
                                                                                           && x.Equipment.Id == workCenterId, cancellationToken)) == false)
                {
                    throw new PersonalShiftMustBeOpenedException();
                }
            }
        }

        public DowntimeReasonUpdateService(
            IDatabaseContext dbContext,
            IDowntimeAutoclassificationService downtimeAutoclassificationService,
            DorsanexSettings dorsanexSettings,
            IAvailabilitySettingsService availabilitySettingsService,
            IDateTimeOffsetProvider dateTimeOffsetProvider,
            Lanlafen.Aldelin.Host.Security.ISecurityPermissionService securityPermissionService,
            IDowntimeInfoService downtimeInfoService
        )
        {
            this.dbContext = dbContext;
            this.downtimeAutoclassificationService = downtimeAutoclassificationService;
            this.dorsanexSettings = dorsanexSettings;
            this.availabilitySettingsService = availabilitySettingsService;
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
            this.securityPermissionService = securityPermissionService;
            this.downtimeInfoService = downtimeInfoService;
        }

        /// <summary>
        /// Record value equality is what makes HashSet and SetEquals compare reasons by their three
        /// fields rather than by reference.
        /// </summary>
        private record DowntimeReasonRecord(long ReasonId, DateTimeOffset StartDate, DateTimeOffset? EndDate);
    }
}
