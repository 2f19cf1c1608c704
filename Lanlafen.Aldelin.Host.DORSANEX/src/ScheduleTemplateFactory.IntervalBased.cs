/*
 * Creates and updates schedule template entities from input models for the reference-book factory
 * base. Validation requires a name and asks the schedule service to check the intervals against
 * the template type and the known shift ids. The update copies the name and type and then rebuilds
 * the interval list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateFactory<TDto>: ReferenceBookEntityFactory<ScheduleTemplate, TDto>
        where TDto: IIdContainer, IScheduleTemplateInputModel, IExtraFieldsModel
    {
        private readonly IScheduleService scheduleService;
        
        protected override ScheduleTemplate ConstructEntity(TDto dto)
        {
            return new ScheduleTemplate();
        }
        
        protected override void Validate(TDto dto)
        {
            // The predicate is true when the name is missing, so a null or empty name fails the
            // required check.
            ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(dto.Name));

            var shifts = scheduleService.GetShiftDictionary();
            var errors = scheduleService.ValidateModelAndGetErrors(dto.Intervals, dto.TemplateType, shifts.Keys.ToHashSet());

            // The service reports problems as one text; any non-empty text aborts with an
            // InvalidOperationException that carries it.
            if (!string.IsNullOrEmpty(errors))
            {
                throw new InvalidOperationException(errors);
            }
        }

        protected override void InternalUpdate(ScheduleTemplate entity, TDto dto, bool isCreation)
        {
            SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
            entity.TemplateType = dto.TemplateType;

            var shifts = scheduleService.GetShiftDictionary();

            // Intervals are replaced rather than merged, and stored ordered by Start, so inputs at
            // 08:00 and 00:00 are saved as 00:00 first. Each shift is looked up by id in the
            // dictionary fetched above.
            entity.Intervals.Clear();
            entity.Intervals.AddRange(dto.Intervals.OrderBy(c => c.Start).Select(c => new ScheduleTemplateInterval
            {
                Start = c.Start,
                End = c.End,
                Shift = shifts[c.ShiftId],
            }));
        }
        
        public ScheduleTemplateFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService,
            IRepositoryExceptionBuilder exceptionBuilder, IScheduleService scheduleService) :
            base(databaseContext, extraFieldsService, exceptionBuilder)
        {
            this.scheduleService = scheduleService;
        }
    }
}
