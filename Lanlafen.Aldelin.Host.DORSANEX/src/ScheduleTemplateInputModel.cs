/*
 * Input for creating or updating a schedule template. Intervals and ExtraFields default to empty
 * collections, while Name starts null and fails the factory's required check.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateInputModel : IScheduleTemplateInputModel, IIdContainer, IExtraFieldsModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public ScheduleTemplateType TemplateType { get; set; }

        public IEnumerable<ScheduleTemplateIntervalInputModel> Intervals { get; set; } = Array.Empty<ScheduleTemplateIntervalInputModel>();
        
        public Dictionary<string, object> ExtraFields { get; set; } = new Dictionary<string, object>();
    }
}
