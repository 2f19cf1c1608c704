using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Функциональность получения информации аналитики загрузки станков с данными по производству.
/// </summary>
public interface IWorkloadWithProductionAnalytic
{
	/// <summary>
	/// Получить информацию по периоду.
	/// </summary>
	/// <param name="filter">Фильтр.</param>
	/// <param name="cancellationToken">Токен отмены.</param>
	/// <returns>Данные.</returns>
	Task<IReadOnlyCollection<WorkloadWithProductionAnalyticItem>> GetDataAsync(
		WorkloadWithProductionAnalyticFilter filter, 
		CancellationToken cancellationToken
		);
}
