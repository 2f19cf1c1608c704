/*
 * Maps a template interval entity to its view model through an expression. It copies start and end
 * and passes the shift through the injected shift name mapper.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateIntervalMapper<TDto>: MapperBase<ScheduleTemplateInterval, TDto>
        where TDto: ScheduleTemplateIntervalViewModel, new()
    {
        private readonly IMapperBase<ShiftName, ShiftNameViewModel> shiftNameMapper;

        /// <summary>
        /// TDto needs a parameterless constructor because the expression creates it with new.
        /// </summary>
        protected override Expression<Func<ScheduleTemplateInterval, TDto>> MapExpression =>
            entity => new TDto
            {
                Start = entity.Start,
                End = entity.End,
                Shift = shiftNameMapper.Map(entity.Shift)
            };

        public ScheduleTemplateIntervalMapper(IMapperBase<ShiftName, ShiftNameViewModel> shiftNameMapper)
        {
            this.shiftNameMapper = shiftNameMapper;
        }
    }
}
