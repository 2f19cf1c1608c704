using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Функциональность получения информации аналитики загрузки станков + простоев с причинами.
/// </summary>
public interface IWorkloadWithDowntimeReasonsAnalytic
{
	/// <summary>
	/// Получить информацию по периоду.
	/// </summary>
	/// <param name="filter">Фильтр.</param>
	/// <param name="cancellationToken">Токен отмены.</param>
	/// <returns>Данные.</returns>
	Task<WorkloadWithDowntimeReasonsAnalyticResult> GetDataAsync(
		WorkloadWithDowntimeReasonsAnalyticFilter filter,
		CancellationToken cancellationToken);
}
