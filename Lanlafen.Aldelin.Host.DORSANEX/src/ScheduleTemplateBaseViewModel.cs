/*
 * Carries a schedule template's id, name and type, without its intervals, under three shared
 * interfaces.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateBaseViewModel : IIdContainer, IScheduleTemplateModel, IModelWithId
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public ScheduleTemplateType TemplateType { get; set; }
    }
}
