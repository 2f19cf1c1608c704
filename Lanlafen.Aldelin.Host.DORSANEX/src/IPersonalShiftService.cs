using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Service that performs tasks related to <see cref="PersonalShift"/>
  /// </summary>
  public interface IPersonalShiftService
  {
    /// <summary>
    /// Gets equipment that can be bound to the shift by authorized operator identified by <paramref name="employeeSid"/>.
    /// </summary>
    /// <param name="employeeSid"></param>
    /// <returns></returns>
    public EquipmentWithShift[] GetAvailableEquipment(string employeeSid);

    /// <summary>
    /// Gets available entities publically visible to the visitor cart user.
    /// </summary>
    /// <param name="employeeSid"></param>
    /// <returns></returns>
    public IQueryable<PersonalShiftDto> GetCurrentShiftsVisibleToOperator(string employeeSid);

    /// <summary>
    /// Retrieves open shifts that are visible to public.
    /// </summary>
    /// <returns>query with projections.</returns>
    public IQueryable<PersonalShiftDto> GetOpenShifts();

    /// <summary>
    /// Retrieves dtos for open shifts at specified at the moment or later.
    /// </summary>
    /// <returns>Collection of available dtos.</returns>
    public PersonalShiftDto[] GetOpenShifts(long[] workCenterIds);

    /// <summary>
    /// Gets any open shifts of the user in any work center.
    /// </summary>
    /// <param name="userId">User DO Id</param>
    /// <returns>array of open shifts of the user in any work centers</returns>
    public PersonalShiftDto[] GetOpenUserShifts(long userId);

    /// <summary>
    /// Gets open shift for specified user by Work center
    /// </summary>
    /// <param name="userId">User DO ID</param>
    /// <param name="workCenterId">Work center identifier</param>
    /// <returns>PersonalShiftDto</returns>
    public PersonalShiftDto? GetOpenUserShift(long userId, long workCenterId);

    /// <summary>
    /// Shift updates that pass the filter reach the action; dispose the result to unsubscribe.
    /// </summary>
    public IDisposable Subscribe(Func<PersonalShiftsUpdated, bool> filter, Action<PersonalShiftsUpdated> action);

    /// <summary>
    /// Moves shift
    /// </summary>
    /// <param name="shiftId">Shift to move</param>
    /// <param name="moveToWorkCenterId">Work center to move</param>
    /// <param name="moveByUserId">Who initiates move operation</param>
    /// <param name="timestamp">Timestamp of the move operation</param>
    public void MoveShift(long shiftId, long moveToWorkCenterId, long moveByUserId, DateTimeOffset timestamp);

    /// <summary>
    /// Opens new shifts in multiple work centers.
    /// </summary>
    /// <param name="workCenterIds">Collection of ids of work centers where shifts are to be created. At least one value should be specified.</param>
    /// <param name="operatorId">Identifier of DO that represent user of the operator cart who creates shift.</param>
    /// <param name="openByUserId">Id of user that has opened the shift, it could be specified only by security officer.</param>
    /// <param name="start">Optional start datetime. If not specified system time is used.</param>
    /// <param name="closeExisting">Flag whether to close previously opened shifts.</param>
    List<PersonalShiftDto> OpenShifts(IReadOnlyCollection<long> workCenterIds, long operatorId, long openByUserId, DateTimeOffset start, bool closeExisting);

    /// <summary>
    /// Closes shifts on multiple work centers simultaneously.
    /// </summary>
    /// <param name="shiftIds">Ids of shifts to close.</param>
    /// <param name="closeById">Id of equipment operator's DO that had performed the operation.</param>
    /// <param name="end">Optional close datetime. If not specified system time is used.</param>
    /// <exception cref="InvalidOperationException">
    ///  Sum of shift durations is greater than equipment was held by openByUserId during the shift because one of the shifts was throwing tool shifts inside the other
    /// </exception>
    void CloseShifts(IReadOnlyCollection<long> shiftIds, long closeById, DateTimeOffset end);

    /// <summary>
    /// Closes operator's open shifts on users' personal equipment.
    /// </summary>
    void CloseUserShifts(long userId, long closeByUserId, DateTimeOffset end);
  }
}
