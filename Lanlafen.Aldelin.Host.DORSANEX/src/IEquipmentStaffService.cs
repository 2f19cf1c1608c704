/*
 * Declares staff assignment to equipment. Assignment DTOs can be queried by role, equipment or
 * user, or as seen by a user SID, and work centers can be listed for a role and user. It also
 * covers assignment, reassignment, cancellation, priority changes, an availability check, raw
 * entity queries, and users per role and work centers.
 */
using System.Collections.Generic;
using System.Linq;

using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEquipmentStaffService
    {
        /// <summary>
        /// role is nullable and both ids default to null, so passing only a role filters by role
        /// alone.
        /// </summary>
        IQueryable<EquipmentStaffDto> Get(EquipmentStaffRole? role, long? equipmentId = default, long? userId = default);

        IQueryable<EquipmentStaffDto> Get();

        IQueryable<EquipmentStaffDto> GetAsUser(string userSid);

        EquipmentStaffDto Get(long key);

        IdNameModel[] GetWorkCenters(EquipmentStaffRole staffRole, string userSid);

        long[] GetWorkCenterIds(EquipmentStaffRole staffRole, string userSid);

        /// <summary>
        /// Назначить пользователя на оборудование
        /// </summary>
        /// <param name="model">данные для назначения</param>
        /// <returns>идентификатор созданной записи о назначении</returns>
        long AssignStaff(EquipmentStaffAssignmentModel[] model);

        void ReassignStaff(long userId, EquipmentStaffAssignmentModel[] model);

        string CancelStaffAssignment(long equipmentStaffId);

        /// <summary>
        /// Takes a batch of ids and returns an int, while the single cancel above returns a string.
        /// </summary>
        int CancelStaffAssignments(long[] equipmentStaffIds);

        long IncreaseAssignedStaffPriority(long equipmentStaffId);

        long DecreaseAssignedStaffPriority(long equipmentStaffId);

        /// <summary>
        /// Returns nothing, so an outcome can only reach the caller through an exception.
        /// </summary>
        void EnsureEquipmentIsAvailableForStaff(long equipmentId, string userSid, EquipmentStaffRole? role = null);

        IQueryable<EquipmentStaff> GetEntities();

        public StaffDto[] GetUsers(EquipmentStaffRole role, IReadOnlyCollection<long> workCenterIds);
    }
}
