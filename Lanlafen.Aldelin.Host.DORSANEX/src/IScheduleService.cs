/*
 * Declares schedule operations keyed by a structural unit id: reading the schedule and its shifts
 * over a TimePeriod, replacing or clearing shifts, attaching to or detaching from the parent
 * unit's schedule, and applying or previewing a schedule template.
 */
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IScheduleService
	{
		ScheduleModel GetSchedule(long structuralUnitId);
		ScheduleShiftViewModel[] GetShifts(long structuralUnitId, TimePeriod period);
		long UpdateSchedule(long structuralUnitId, TimePeriod period, IReadOnlyList<ScheduleShiftInputModel> shifts);
		void ClearSchedule(long structuralUnitId, TimePeriod period);
		void AttachScheduleToParent(long structuralUnitId);
		ScheduleModel DetachScheduleFromParent(long structuralUnitId);
		/// <summary>
		/// The template service comes in as an argument on each call, and the preview method below
		/// takes the same inputs.
		/// </summary>
		void ApplyScheduleTemplate(long structuralUnitId, long scheduleTemplateId, TimePeriod period, IScheduleTemplateService scheduleTemplateService);
		ApplyScheduleTemplatePreview GetApplyTemplateResult(long structuralUnitId, long scheduleTemplateId, TimePeriod period, IScheduleTemplateService scheduleTemplateService);
	}
}
