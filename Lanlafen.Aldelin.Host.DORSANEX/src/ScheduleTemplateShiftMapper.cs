using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Mapper.
/// </summary>
public class ScheduleTemplateShiftMapper : MapperBase<ScheduleTemplateShift, ScheduleTemplateShiftModel>
{
  /// <inheritdoc />
  protected override Expression<Func<ScheduleTemplateShift, ScheduleTemplateShiftModel>> MapExpression => entity => new ScheduleTemplateShiftModel
  {
    Start = entity.Start.TotalMilliseconds,
    End = entity.End.TotalMilliseconds,
    ShiftNameId = entity.ShiftName.Id,
    ShiftName = entity.ShiftName.Name,
    Breaks = entity.Breaks.Select(x => new ScheduleTemplateShiftBreakModel
    {
      Start = x.Start.TotalMilliseconds,
      End = x.End.TotalMilliseconds,
      ShiftBreakNameId = x.ShiftBreakName!.Id,
      ShiftBreakName = x.ShiftBreakName.Name,
    })
  };
}
