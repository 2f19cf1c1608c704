using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Результат аналитики загрузки станков + простоев с причинами на периоде.
/// </summary>
public partial class WorkloadWithDowntimeReasonsAnalyticResult
{
	/// <summary>
	/// Список рабочих центров.
	/// </summary>
	public IList<WorkloadWithDowntimeReasonsAnalyticByEquipment> Equipments { get; set; }

	/// <summary>
	/// Список событий.
	/// </summary>
	public IList<WorkloadWithDowntimeReasonsAnalyticByDate> Dates { get; set; }

	/// <summary>
	/// Список статистических групп.
	/// </summary>
	public IList<WorkloadWithDowntimeReasonsAnalyticByUnderproductionReasonGroup> UnderproductionReasonGroups { get; set; }

	/// <summary>
	/// Список причин.
	/// </summary>
	public IList<WorkloadWithDowntimeReasonsAnalyticByUnderproductionReason> UnderproductionReasons { get; set; }

	/// <summary>
	/// Дата начала периода.
	/// </summary>
	public DateTimeOffset? StartDate { get; set; }

	/// <summary>
	/// Дата окончания периода.
	/// </summary>
	public DateTimeOffset? EndDate { get; set; }
}
