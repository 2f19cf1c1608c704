/*
 * Handles work schedule XML tasks. Template create, update and removal go to the reference-book
 * factory, while the apply and reset tasks write to the schedule of a structure unit found by path
 * or of a work center found by equipment name. Shifts come either from explicit XML shift
 * definitions, converted by ApplyShifts, or from a named schedule template that the template
 * service expands over the requested period. Only the template create and update tasks return a
 * result object; every other handled task returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Contracts;

using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WorkScheduleTaskHandler : XmlTaskHandlerBase
    {
        private readonly IScheduleService scheduleService;
        private readonly IScheduleTemplateService scheduleTemplateService;
        private readonly IReferenceBookXmlFactory<WorkScheduleTemplateXml, XmlTaskResultWorkScheduleTemplate> factory;

        private void ApplyShifts(long ownerId, DateTimeOffset start, DateTimeOffset end,
                WorkScheduleTemplateShiftXml[] xmlShifts)
        {
            // Both lookups load every shift name and break name into name-to-id maps. Duplicate
            // names make ToDictionary throw, and a shift or break name missing from the maps
            // throws when it is looked up below.
            var shiftNames = Query.All<ShiftName>().ToDictionary(x => x.Name, x => x.Id);
            var breakNames = Query.All<ShiftBreakName>().ToDictionary(x => x.Name, x => x.Id);

            // Shift offsets count from start, and break offsets count from their shift's start.
            // For example, a shift from 08:00 to 16:00 with a break from 04:00 to 04:30 puts the
            // break at start plus 12:00 to 12:30.
            var shifts = xmlShifts.Select(shift => new ScheduleShiftInputModel {
                Start = start + shift.Start,
                End = start + shift.End,
                ShiftNameId = shiftNames[shift.Shift],
                Breaks = shift.Breaks.Select(b => new ScheduleShiftBreakInputModel {
                    Start = start + shift.Start + b.Start,
                    End = start + shift.Start + b.End,
                    ShiftBreakNameId = breakNames[b.Break]
                }).ToArray()
            }).ToList();

            // A non-empty shift list detaches the owner from its parent schedule before
            // overwriting the period, while an empty list only clears the period.
            if (shifts.Count > 0)
            {
                scheduleService.DetachScheduleFromParent(ownerId);
                scheduleService.UpdateSchedule(ownerId, new TimePeriod(start, end), shifts);
            }
            else
            {
                scheduleService.ClearSchedule(ownerId, new TimePeriod(start, end));
            }
        }

        /// <summary>
        /// Resolves the structure unit by path and throws InvalidOperationException when none
        /// exists there.
        /// </summary>
        private long GetOwnerId(string path) => (XmlTaskHelper.ResolveStructureUnit(path)
                ?? throw new System.InvalidOperationException($"Has no enterprise structure element with path '{path}'")).Id;

        private long GetOwnerId(IStructuralUnit owner) => owner.Id;

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            switch (task)
            {
                case CreateWorkScheduleTemplateTaskXml xml:
                    {
                        return factory.Create(xml.Template);
                    }

                case CreateOrUpdateWorkScheduleTemplateTaskXml xml:
                    {
                        return factory.CreateOrUpdate(xml.Template);
                    }

                case UpdateWorkScheduleTemplateTaskXml xml:
                    {
                        return factory.Update(xml.TemplateName, xml.Template);
                    }

                case RemoveWorkScheduleTemplateTaskXml xml:
                    {
                        // Removal returns no result object, unlike the template create and update
                        // branches, which return the factory's result directly.
                        factory.Remove(xml.TemplateName);
                        break;
                    }

                case ApplyScheduleShiftsToScheduleTaskXml xml:
                    {
                        ApplyShifts(GetOwnerId(xml.Owner.Path), xml.Start, xml.End, xml.Shifts);
                        break;
                    }

                case ApplyScheduleTemplateToScheduleTaskXml xml:
                    {
                        ScheduleTemplate template = XmlTaskHelper.GetScheduleTemplateOrThrow(xml.TemplateName);
                        var period = new TimePeriod(xml.Start, xml.End);
                        var shifts = scheduleTemplateService.GetAppliedTemplate(template.Id, period);
                        var ownerId = GetOwnerId(xml.Owner.Path);
                        // The owner is detached from its parent schedule before the template's
                        // shifts are written over the period.
                        scheduleService.DetachScheduleFromParent(ownerId);
                        scheduleService.UpdateSchedule(GetOwnerId(xml.Owner.Path), period, shifts);
                        break;
                    }

                case ApplyScheduleShiftsToEquipmentTaskXml xml:
                    {
                        ApplyShifts(GetOwnerId(XmlTaskHelper.GetWorkCenterOrThrow(xml.Equipment.EquipmentName)), xml.Start,
                            xml.End, xml.Shifts);
                        break;
                    }

                case ApplyScheduleTemplateToEquipmentTaskXml xml:
                    {
                        ScheduleTemplate template = XmlTaskHelper.GetScheduleTemplateOrThrow(xml.TemplateName);
                        var period = new TimePeriod(xml.Start, xml.End);
                        var shifts = scheduleTemplateService.GetAppliedTemplate(template.Id, period);
                        scheduleService.UpdateSchedule(GetOwnerId(XmlTaskHelper.GetWorkCenterOrThrow(xml.Equipment.EquipmentName)),
                                period, shifts);
                        break;
                    }

                case ResetScheduleToParentScheduleTaskXml xml:
                    {
                        // Reattaches the owner's schedule to its parent's schedule; this branch
                        // writes no shifts itself.
                        scheduleService.AttachScheduleToParent(GetOwnerId(xml.Owner.Path));
                        break;
                    }

                default:
                    // Unlike the other handlers, this exception carries no task type name.
                    throw new System.NotSupportedException();
            }

            return null;
        }

        public WorkScheduleTaskHandler(IReferenceBookXmlFactory<WorkScheduleTemplateXml,
                XmlTaskResultWorkScheduleTemplate> factory, IScheduleService scheduleService,
            IScheduleTemplateService scheduleTemplateService, XmlTaskResultSerializer resultSerializer) : base(resultSerializer)
        {
            this.factory = factory;
            this.scheduleService = scheduleService;
            this.scheduleTemplateService = scheduleTemplateService;
        }
    }
}
