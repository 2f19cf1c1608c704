/*
 * Cache lookups between work centers and schedules: a work center resolves to one schedule id, and
 * a schedule id resolves to its list of work centers; Invalidate takes no key.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IWorkCenterScheduleCache
{
	long GetScheduleIdForWorkCenter(long workCenterId);

	IReadOnlyList<WorkCenterScheduleCache.WorkCenter> GetWorkCenters(long scheduleId);

	void Invalidate();
}
