using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The summary and the detailed list are built from the same filter type.
/// </summary>
public interface ITimeFundAnalytic
{
	/// <summary>
	/// Получение сводных данных по аналитике фонда времени.
	/// </summary>
	/// <param name="filter">Фильтр для аналитики.</param>
	/// <param name="cancellationToken">Отмена задачи.</param>
	/// <returns>Агрегированные данные по аналитике фонда времени.</returns>
	Task<DepartmentComplexDashboardSummaryModel> GetSummaryTimeFundAsync(
		TimeFundAnalyticFilter filter, 
		CancellationToken cancellationToken
		);

	/// <summary>
	/// Получение информации по аналитике фонда времени.
	/// </summary>
	/// <param name="filter">Фильтр для аналитики.</param>
	/// <param name="cancellationToken">Отмена задачи.</param>
	/// <returns>Список с данными по аналитике фонда времени.</returns>
	Task<IReadOnlyList<TimeFundInfo>> GetTimeFundAsync(
		TimeFundAnalyticFilter filter, 
		CancellationToken cancellationToken
		);
}
