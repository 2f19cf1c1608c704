/*
 * Manages schedule templates and lays them out over real dates. Create, Update, Delete and Get go
 * to the DTO repository, and grid queries go to the read-only grid repository. Create and Update
 * first sort each template's shifts by start, and each shift's breaks by start. GetAppliedTemplate
 * loads a template and rejects a DaysCount that is not positive. It sorts the template and runs
 * both period ends through StartOfDay. GetAppliedSchedule then stamps the template's millisecond
 * offsets onto every cycle start and keeps the shifts that start inside the adjusted period.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateService : IScheduleTemplateService
    {
        private readonly IReadOnlyGridRepository<ScheduleTemplateBaseModel> gridRepository;
        private readonly IGridDtoRepository<ScheduleTemplateViewModel, ScheduleTemplateViewModel> repository;

        public ScheduleTemplateService(
            IReadOnlyGridRepository<ScheduleTemplateBaseModel> gridRepository,
            IGridDtoRepository<ScheduleTemplateViewModel, ScheduleTemplateViewModel> repository)
        {
            this.gridRepository = gridRepository;
            this.repository = repository;
        }

        /// <summary>
        /// The sort keys are the template's millisecond offsets from the cycle start. The sort
        /// replaces the model's own Shifts and Breaks, so the caller's object comes back reordered.
        /// </summary>
        private void OrderShiftsAndBreaks(ScheduleTemplateViewModel model)
        {
            model.Shifts = model.Shifts.OrderBy(x => x.Start);
            model.Shifts.ForEach(x => x.Breaks = x.Breaks.OrderBy(y => y.Start));
        }

        /// <summary>
        /// Walks from period.Start in steps of DaysCount days, adding every template shift at each
        /// step. Example: period 1 Jan 00:00 to 4 Jan 00:00, DaysCount 2, and a shift from 79200000
        /// to 108000000 ms (22h to 30h). Cycles begin on 1 Jan and 3 Jan; 5 Jan is not below End,
        /// so the loop stops there. That gives shifts 1 Jan 22:00 to 2 Jan 06:00 and 3 Jan 22:00 to
        /// 4 Jan 06:00.
        /// </summary>
        private IReadOnlyList<ScheduleShiftInputModel> GetAppliedSchedule(ScheduleTemplateViewModel scheduleTemplateModel, TimePeriod period)
        {
            var shifts = new List<ScheduleShiftInputModel>();

            var currentDate = period.Start;
            while (currentDate < period.End)
            {
                foreach (var shift in scheduleTemplateModel.Shifts)
                {
                    shifts.Add(new ScheduleShiftInputModel
                    {
                        Start = currentDate + TimeSpan.FromMilliseconds(shift.Start),
                        End = currentDate + TimeSpan.FromMilliseconds(shift.End),
                        ShiftNameId = shift.ShiftNameId,
                        Breaks = shift.Breaks.Select(breakModel => new ScheduleShiftBreakInputModel
                        {
                            Start = currentDate + TimeSpan.FromMilliseconds(breakModel.Start),
                            End = currentDate + TimeSpan.FromMilliseconds(breakModel.End),
                            ShiftBreakNameId = breakModel.ShiftBreakNameId
                        }).ToArray()
                    });
                }

                // DaysCount must be positive or this loop never advances; GetAppliedTemplate
                // rejects zero or less before calling.
                currentDate = currentDate.AddDays(scheduleTemplateModel.DaysCount);
            }

            // Only the start is tested against the period. A shift that starts inside it is kept
            // even when it ends after period.End, as in the 3 Jan shift of the example. A shift
            // whose offset puts its start at or past End is dropped.
            return shifts.Where(x => x.Start >= period.Start && x.Start < period.End).ToList();
        }

        public ScheduleTemplateViewModel Create(ScheduleTemplateViewModel model)
        {
            // Sorting happens before the repository call, so stored templates keep shifts and
            // breaks in start order.
            OrderShiftsAndBreaks(model);

            return repository.Add(model);
        }

        public ScheduleTemplateViewModel Update(ScheduleTemplateViewModel model)
        {
            OrderShiftsAndBreaks(model);

            return repository.Update(model);
        }

        public void Delete(long templateId)
        {
            repository.Delete(templateId);
        }

        public ScheduleTemplateViewModel Get(long templateId)
        {
            return repository.Get(templateId);
        }

        public ScheduleTemplateBaseModel[] Get()
        {
            var scheduleTemplates = repository.Get().ToArray();

            return scheduleTemplates;
        }

        public GridRequestResult<ScheduleTemplateBaseModel> GetGrid(GridRequestOptions gridRequestOptions)
        {
            return gridRepository.GetGrid(gridRequestOptions);
        }

        public IReadOnlyList<ScheduleShiftInputModel> GetAppliedTemplate(long scheduleTemplateId, TimePeriod period)
        {
            // DaysCount is checked on the loaded template because GetAppliedSchedule relies on a
            // positive step to move forward.
            var template = Get(scheduleTemplateId);

            // Zero or less would make the cycle step stall or go back and the loop above endless.
            if (template.DaysCount <= 0)
            {
                throw new Exception("Schedule template DaysCount is not positive, fix it in database");
            }

            // Sorting here fixes the order of the result: cycle by cycle, and by shift start
            // within each cycle.
            OrderShiftsAndBreaks(template);

            // Cycles are anchored at the adjusted start, and the filter in GetAppliedSchedule uses
            // these adjusted bounds rather than the caller's exact times.
            var templateStart = period.Start.StartOfDay();
            var templateEnd = period.End.StartOfDay();

            var schedule = GetAppliedSchedule(template, new TimePeriod(templateStart, templateEnd));

            return schedule;
        }
    }
}
