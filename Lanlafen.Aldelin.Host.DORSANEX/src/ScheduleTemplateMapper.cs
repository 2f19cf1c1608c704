using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Mapper.
/// </summary>
public class ScheduleTemplateMapper : MapperWithExtraFields<ScheduleTemplate, ScheduleTemplateViewModel>
{
  /// <inheritdoc />
  protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ScheduleTemplate;

  /// <inheritdoc />
  protected override Expression<Func<ScheduleTemplate, ScheduleTemplateViewModel>> MapExpression => entity => new ScheduleTemplateViewModel
  {
    Id = entity.Id,
    Name = entity.Name,
    DaysCount = entity.DaysCount,
    Shifts = entity.Shifts.Select(shift => new ScheduleTemplateShiftModel
    {
      Start = shift.Start.TotalMilliseconds,
      End = shift.End.TotalMilliseconds,
      ShiftNameId = shift.ShiftName.Id,
      ShiftName = shift.ShiftName.Name,
      Breaks = shift.Breaks.Select(br => new ScheduleTemplateShiftBreakModel
      {
        Start = br.Start.TotalMilliseconds,
        End = br.End.TotalMilliseconds,
        ShiftBreakNameId = br.ShiftBreakName.Id,
        ShiftBreakName = br.ShiftBreakName.Name,
      })

    })
  };


  /// <inheritdoc />
  public ScheduleTemplateMapper(IExtraFieldsService extraFieldsService)
    : base(extraFieldsService)
  {
  }
}
