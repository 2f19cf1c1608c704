/*
 * Declares create, update, delete and read operations for schedule templates, plus a paged grid
 * query, and expands one template over a TimePeriod into shift input models.
 */
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IScheduleTemplateService
	{
		ScheduleTemplateViewModel Create(ScheduleTemplateViewModel model);

		ScheduleTemplateViewModel Update(ScheduleTemplateViewModel model);

		void Delete(long templateId);

		ScheduleTemplateViewModel Get(long templateId);

		ScheduleTemplateBaseModel[] Get();

		GridRequestResult<ScheduleTemplateBaseModel> GetGrid(GridRequestOptions gridRequestOptions);

		/// <summary>
		/// Its result type matches the shifts argument of IScheduleService.UpdateSchedule, so an
		/// expanded template can be passed straight into it.
		/// </summary>
		IReadOnlyList<ScheduleShiftInputModel> GetAppliedTemplate(long scheduleTemplateId, TimePeriod period);

	}
}
