/*
 * Imports work schedule templates by converting the XML into a ScheduleTemplateViewModel and
 * letting IScheduleTemplateService create or update the template, rather than filling the entity
 * through InnerFill. Each public operation first settles the template id, which is 0 when a new
 * template is made. CreateModel then builds the model, converting every shift through CreateShift
 * and every break through CreateBreak and resolving their names to stored ShiftName and
 * ShiftBreakName records. The schedule returned by the service is mapped to
 * XmlTaskResultWorkScheduleTemplate.
 */
using System.Linq;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateObjectFactory :
        BaseObjectXmlFactory<
            ScheduleTemplate,
            WorkScheduleTemplateXml,
            XmlTaskResultWorkScheduleTemplate>
    {
        private readonly IScheduleTemplateService scheduleTemplateService;

        private ScheduleTemplateViewModel CreateModel(long id, WorkScheduleTemplateXml source)
        {
            // Shifts and each shift's Breaks are deferred LINQ queries, so the name lookups in
            // CreateShift and CreateBreak run only when those sequences are enumerated, after this
            // method has returned. Shifts are sorted by start in milliseconds. ExtraFields stays
            // null when the XML has none, and a repeated extra-field name makes ToDictionary throw
            // ArgumentException.
            var scheduleTemplate = new ScheduleTemplateViewModel
            {
                Id = id,
                Name = source.Name,
                DaysCount = source.DaysCount,
                Shifts = source.Shifts.Select(CreateShift).OrderBy(x => x.Start),
                ExtraFields = source.ExtraFields?.ToDictionary(x => x.Name, x => (object)x.Value)
            };

            return scheduleTemplate;
        }

        private ScheduleTemplateShiftModel CreateShift(WorkScheduleTemplateShiftXml source)
        {
            // The model gets the stored shift's id and name, not the raw XML text.
            var shift = GetOrThrow<ShiftName>(source.Shift);
            
            return new ScheduleTemplateShiftModel
            {
                ShiftNameId = shift.Id,
                ShiftName = shift.Name,
                Start = XmlTimeSpanHelper.Deserialize(source.StartString).TotalMilliseconds,
                End = XmlTimeSpanHelper.Deserialize(source.EndString).TotalMilliseconds,
                Breaks = source.Breaks.Select(CreateBreak).OrderBy(x => x.Start),
            };
        }

        private ScheduleTemplateShiftBreakModel CreateBreak(WorkScheduleTemplateShiftBreakXml source)
        {
            var shiftBreak = GetOrThrow<ShiftBreakName>(source.Break);
            
            return new ScheduleTemplateShiftBreakModel
            {
                Start = XmlTimeSpanHelper.Deserialize(source.StartString).TotalMilliseconds,
                End = XmlTimeSpanHelper.Deserialize(source.EndString).TotalMilliseconds,

                ShiftBreakNameId = shiftBreak.Id,
                ShiftBreakName = shiftBreak.Name
            };
        }

        protected override string GetName(WorkScheduleTemplateXml xml) => xml.Name;

        /// <summary>
        /// No override in this class calls InnerFill; all values reach the template through the
        /// view model.
        /// </summary>
        protected override void InnerFill(ScheduleTemplate destination, WorkScheduleTemplateXml source)
        {
            //нет изменяемых полей непосредственно в ScheduleTemplate
        }

        public override XmlTaskResultWorkScheduleTemplate Create(WorkScheduleTemplateXml source)
        {
            ThrowIfExists<ScheduleTemplate>(source.Name);

            var model = CreateModel(0, source);
            var schedule = scheduleTemplateService.Create(model);

            return mapper.Map<XmlTaskResultWorkScheduleTemplate>(schedule);
        }

        public override XmlTaskResultWorkScheduleTemplate CreateOrUpdate(WorkScheduleTemplateXml source)
        {
            var existsSchedule = GetFirstOrDefault<ScheduleTemplate>(source.Name, null);
            // A missing template yields id 0 and the Create path, while a found one keeps its id
            // so that Update targets it.
            var model = CreateModel(existsSchedule?.Id ?? 0, source);

            var schedule = existsSchedule is null
                ? scheduleTemplateService.Create(model)
                : scheduleTemplateService.Update(model);

            return mapper.Map<XmlTaskResultWorkScheduleTemplate>(schedule);
        }

        public override XmlTaskResultWorkScheduleTemplate Update(string name, WorkScheduleTemplateXml source)
        {
            // The template is located by the old name while the model takes Name from the XML, so
            // this update can rename it.
            var exists = GetOrThrow<ScheduleTemplate>(name);
            var model = CreateModel(exists.Id, source);

            var schedule = scheduleTemplateService.Update(model);

            return mapper.Map<XmlTaskResultWorkScheduleTemplate>(schedule);
        }

        public ScheduleTemplateObjectFactory(IScheduleTemplateService scheduleTemplateService, IXmlTaskMapper mapper,
            IExtraFieldsService extraFieldsService) : base(mapper, extraFieldsService)
        {
            this.scheduleTemplateService = scheduleTemplateService;
        }
    }
}
