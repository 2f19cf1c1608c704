using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Lists the work centres a user can open a personal shift on, and the user's open personal shifts,
/// each with its count of unclassified downtimes on that shift's work center.
/// </summary>
public class OperatorDataProvider
{
    private readonly IDatabaseContext dbContext;
    private readonly IWorkCenterStaffGuard workCenterStaffGuard;
    private readonly IPersonalShiftService personalShiftService;
    private readonly EquipmentSummaryService equipmentSummaryService;
    private readonly IUserStore userStore;

    public OperatorDataProvider(
        IDatabaseContext dbContext,
        IWorkCenterStaffGuard workCenterStaffGuard,
        IPersonalShiftService personalShiftService,
        EquipmentSummaryService equipmentSummaryService,
        IUserStore userStore)
    {
        this.dbContext = dbContext;
        this.workCenterStaffGuard = workCenterStaffGuard;
        this.personalShiftService = personalShiftService;
        this.equipmentSummaryService = equipmentSummaryService;
        this.userStore = userStore;
    }

    /// <summary>
    /// Work centres where the user is an operator at the moment and has no open personal shift yet,
    /// by name: those on which a personal shift can be opened.
    /// </summary>
    public Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] GetWorkCentersAvailableForShift(string operatorSid, DateTimeOffset timestamp)
    {
        var user = userStore.GetUserBySid<DorsanexUser>(operatorSid);
        var open = personalShiftService.GetOpenUserShifts(user.Id).Select(shift => shift.WorkCenter.Id).ToArray();
        var available = workCenterStaffGuard.GetAccessibleWorkCenterIds(operatorSid, EquipmentStaffRole.Operator, timestamp, false)
            .Except(open)
            .ToArray();

        return dbContext.Session.Query.All<Equipment>()
            .Where(workCenter => available.Contains(workCenter.Id))
            .OrderBy(workCenter => workCenter.Name)
            .Select(workCenter => new Lanlafen.DORSANEX.Host.Contracts.IdNameModel { Id = workCenter.Id, Name = workCenter.Name })
            .ToArray();
    }

    /// <summary>
    /// Извлекает открытие смены пользователя с подсчетом количества событий в неклассифицированных производственных простоях которые в них входят.
    /// </summary>
    /// <returns>Открытые смены пользователя с количеством неклассифицированных простоев, упорядоченные по названию машины.</returns>
    public OpenPersonalShiftUnclassifiedDowntimeCountDto[] GetOpenPersonalShiftsWithUnclassifiedDowntimesCount(
        string operatorSid,
        DateTimeOffset timestamp)
    {
        var user = userStore.GetUserBySid<DorsanexUser>(operatorSid);

        // An unknown SID is not checked here, so whatever the user store does for it decides the
        // outcome.
        var openPersonalShifts = personalShiftService.GetOpenUserShifts(user.Id);

        var result = openPersonalShifts
            .Select(shift => new OpenPersonalShiftUnclassifiedDowntimeCountDto
            {
                Id = shift.Id,
                WorkCenter = shift.WorkCenter,
                ShiftStart = shift.Start,
                UnclassifiedDowntimesCount =
                    equipmentSummaryService.GetUnclassifiedDowntimesCount(shift.WorkCenter.Id, shift.Start, timestamp)
            })
            .OrderBy(x => x.WorkCenter.Name)
            .ToArray();

        return result;
    }
}
