using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Функциональность получения информации аналитики загрузки станков.
/// </summary>
public interface IWorkloadAnalytic
{
	/// <summary>
	/// Получить информацию по периоду времени.
	/// </summary>
	/// <param name="filter">Фильтр.</param>
	/// <param name="cancellationToken">Токен отмены.</param>
	/// <returns>Данные.</returns>
	Task<IReadOnlyList<WorkloadAnalyticsResult>> GetDataAsync(
		WorkloadAnalyticsFilter filter,
		CancellationToken cancellationToken);

	/// <summary>
	/// Получить информацию разделённую по дням.
	/// </summary>
	/// <param name="filter">Фильтр.</param>
	/// <param name="cancellationToken">Токен отмены.</param>
	/// <returns>Данные.</returns>
	Task<IReadOnlyList<WorkloadAnalyticsResultByDay>> GetDataPerDayAsync(
		WorkloadAnalyticsFilter filter,
		CancellationToken cancellationToken);
}
