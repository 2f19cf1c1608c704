/*
 * Validates template shifts, either one at a time or as a set bounded by a day count, and returns
 * the errors as a BusinessException value.
 */
using System.Collections.Generic;
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IScheduleTemplateValidatorService
	{
		BusinessException ValidateModelAndGetErrors(ScheduleTemplateShiftModel shift, HashSet<long> shiftIds);
		BusinessException ValidateModelAndGetErrors(IEnumerable<ScheduleTemplateShiftModel> shiftModels, int daysCount, HashSet<long> shiftIds);
	}
}
