/*
 * Builds and updates schedule template entities from their view model. Validate requires a name
 * and a day count from 1 to 31, then has the validator service check the shifts against the
 * existing shift name ids. InternalUpdate copies the name and day count and rebuilds the shift
 * list. Both read every shift name from the repository into a dictionary keyed by id.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Repository;
using Lanlafen.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Set of methods to create ReferenceBookEntity.
/// </summary>
public class ScheduleTemplateFactory : ReferenceBookEntityFactory<ScheduleTemplate, ScheduleTemplateViewModel>
{
  private readonly IRepository<ShiftName> shiftNameRepository;
  private readonly IScheduleTemplateValidatorService scheduleTemplateValidatorService;

  /// <summary>
  /// Loads all shift names on each call; ToDictionary throws if two share an id.
  /// </summary>
  private Dictionary<long, ShiftName> GetShifts()
  {
    return shiftNameRepository.Get()
      .ToDictionary(x => x.Id, x => x);
  }


  /// <inheritdoc/>
  protected override ScheduleTemplate ConstructEntity(ScheduleTemplateViewModel dto) => new ScheduleTemplate();


  /// <inheritdoc/>
  protected override void Validate(ScheduleTemplateViewModel dto)
  {
    ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(dto.Name));
    // Zero, negative values and anything over 31 fail, while 31 passes.
    Validate(() => dto.DaysCount is <= 0 or > 31, nameof(dto.DaysCount), "invalidScheduleDaysCount");

    var shifts = GetShifts();
    // A non-null result is an exception object, which is thrown as is.
    var error = scheduleTemplateValidatorService.ValidateModelAndGetErrors(dto.Shifts, dto.DaysCount, shifts.Keys.ToHashSet());
    if (error != null)
    {
      throw error;
    }
  }


  /// <inheritdoc/>
  protected override void InternalUpdate(ScheduleTemplate entity, ScheduleTemplateViewModel dto, bool isCreation)
  {
    SetLocalizableFields(() =>
    {
      entity.Name = dto.Name;
    }, isCreation);

    entity.DaysCount = dto.DaysCount;

    var shifts = GetShifts();

    // Existing shifts are cleared first, so only the view model's shifts are added back.
    entity.Shifts.Clear();

    dto.Shifts.OrderBy(x => x.Start)
      .ForEach(shift =>
      {
        // Times arrive as milliseconds, so a Start of 3600000 becomes one hour; the dictionary
        // indexer throws if the shift name id is absent.
        _ = new ScheduleTemplateShift(entity, shifts[shift.ShiftNameId], TimeSpan.FromMilliseconds(shift.Start), TimeSpan.FromMilliseconds(shift.End), shift.Breaks);
      });
  }

  /// <inheritdoc/>
  public ScheduleTemplateFactory(
    IDatabaseContext databaseContext,
    IRepository<ShiftName> shiftNameRepository,
    IExtraFieldsService extraFieldsService,
    IRepositoryExceptionBuilder exceptionBuilder,
    IScheduleTemplateValidatorService scheduleTemplateValidatorService)
    : base(databaseContext, extraFieldsService, exceptionBuilder)
  {
    this.shiftNameRepository = shiftNameRepository;
    this.scheduleTemplateValidatorService = scheduleTemplateValidatorService;
  }
}
