/*
 * Request body carrying a time period and the list of shift inputs for updating a schedule over
 * it.
 */
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UpdateScheduleModel
{
    public required TimePeriod Period { get; set; }
    public required IReadOnlyList<ScheduleShiftInputModel> Shifts { get; set; }
}
