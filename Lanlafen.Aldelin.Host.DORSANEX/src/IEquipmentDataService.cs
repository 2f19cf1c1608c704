/*
 * Declares equipment access scoped by availability. Listings are projected to T and can be
 * narrowed by equipment and department ids. Other members return available work center ids for a
 * user and storage zones by department, and provide try-style single lookups, availability checks
 * and per-user projections.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEquipmentDataService
    {
        IEnumerable<T> GetAvailableEquipments<T>();

        IEnumerable<T> GetAvailableEquipments<T>(IReadOnlyCollection<long> equipmentIdList);

        IEnumerable<T> GetAvailableEquipments<T>(IReadOnlyCollection<long> equipmentIdList, IReadOnlyCollection<long> departmentIdList);

        /// <summary>
        /// The listed equipment the current user may see, as entities.
        /// </summary>
        IEnumerable<Equipment> GetAvailableEquipments(IReadOnlyCollection<long> equipmentIdList);

        /// <summary>
        /// Both id filters default to null, so a call with only the SID passes no filter.
        /// </summary>
        IEnumerable<long> GetAvailableWorkCenterIds(
            string userSid,
            IReadOnlyCollection<long> workCenterIds = null,
            IReadOnlyCollection<long> departmentIds = null);

        IEnumerable<StorageZoneIdent> GetAvailableStorageZones(
            IReadOnlyCollection<long> departmentIdList);

        /// <summary>
        /// NotNullWhen(true) means equipment is guaranteed non-null only when the call returns
        /// true, so check the result before using it.
        /// </summary>
        bool TryGetAvailableEquipment<T>(long equipmentId, [NotNullWhen(true)] out T equipment);

        /// <summary>
        /// Accepts a nullable id, so an optional equipment id can be passed without unwrapping it
        /// first.
        /// </summary>
        bool TryGetAvailableEquipment<T>(long? equipmentId, [NotNullWhen(true)] out T equipment);

        bool IsAvailableStructuralUnit(IAvailableToTheGroupStructuralUnit structuralUnit);

        bool IsAvailableEquipment(long equipmentId);

        IEnumerable<T> GetFor<T>(string userSid);

        T GetFor<T>(long equipmentId, string userSid = null);

        int GetWorkCenterCount();
    }
}
