/*
 * Copies a stored template's id, name and type into a settable model, and turns each stored
 * interval into a flattened interval model, while the parameterless constructor starts with an
 * empty interval list.
 */
using System.Linq;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateModel : ExtraFieldsOwner
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public ScheduleTemplateType TemplateType { get; set; }
        public List<ScheduleTemplateIntervalModel> Intervals { get; set; }

        public ScheduleTemplateModel(ScheduleTemplate template)
        {
            Id = template.Id;
            Name = template.Name;
            TemplateType = template.TemplateType;
            // Keeps the template's stored interval order, which the factory writes sorted by
            // start.
            Intervals = template.Intervals.Select(c => new ScheduleTemplateIntervalModel(c)).ToList();
        }

        public ScheduleTemplateModel()
        {
            // Starts empty rather than null, so callers can add intervals without a null check.
            Intervals = new ();
        }
    }
}
