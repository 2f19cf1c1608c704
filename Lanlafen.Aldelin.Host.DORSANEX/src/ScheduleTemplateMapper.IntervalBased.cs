/*
 * Projects a schedule template entity to a full model through an expression, with extra fields
 * handled by the base under the ScheduleTemplate owner type. Intervals go through the injected
 * interval mapper and are materialized as an array, in the order the entity's collection yields
 * them.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateMapper<TDto>: MapperWithExtraFields<ScheduleTemplate, TDto>
        where TDto: class, IScheduleTemplateFullModel, IExtraFieldsModel, new()
    {
        private readonly IMapperBase<ScheduleTemplateInterval, ScheduleTemplateIntervalViewModel> scheduleTemplateIntervalMapper;

        protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ScheduleTemplate;

        /// <summary>
        /// Id, name and type are copied directly; no other entity property reaches the model here.
        /// </summary>
        protected override Expression<Func<ScheduleTemplate, TDto>> MapExpression =>
            entity => new TDto
            {
                Id = entity.Id,
                Name = entity.Name,
                TemplateType = entity.TemplateType,
                Intervals = scheduleTemplateIntervalMapper.MapQuery(entity.Intervals).ToArray(),
            };
        
        public ScheduleTemplateMapper(IExtraFieldsService extraFieldsService,
            IMapperBase<ScheduleTemplateInterval, ScheduleTemplateIntervalViewModel> scheduleTemplateIntervalMapper) :
            base(extraFieldsService)
        {
            this.scheduleTemplateIntervalMapper = scheduleTemplateIntervalMapper;
        }
    }
}
