using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Mapper.
/// </summary>
public class ScheduleTemplateShiftBreakMapper : MapperBase<ScheduleTemplateShiftBreak, ScheduleTemplateShiftBreakModel>
{
  /// <inheritdoc />
  protected override Expression<Func<ScheduleTemplateShiftBreak, ScheduleTemplateShiftBreakModel>> MapExpression => entity => new ScheduleTemplateShiftBreakModel
  {
    Start = entity.Start.TotalMilliseconds,
    End = entity.End.TotalMilliseconds,
    ShiftBreakNameId = entity.ShiftBreakName!.Id,
    ShiftBreakName = entity.ShiftBreakName.Name,
  };
}
