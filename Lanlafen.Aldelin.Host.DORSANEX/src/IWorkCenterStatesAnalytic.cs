using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Аналитика текущих состояний станков.
/// </summary>
public interface IWorkCenterStatesAnalytic
{
	/// <summary>
	/// Получить данные по РЦ.
	/// </summary>
	/// <param name="workCenterIds">Идентификаторы рабочих центров.</param>
	/// <param name="from">Дата и время начала.</param>
	/// <param name="to">Дата и время окончания аналитики.</param>
	/// <param name="cancellationToken">Прерывание задачи.</param>
	/// <returns>Данные для аналитики.</returns>
	Task<IReadOnlyList<WorkCenterStateItem>> GetDataAsync(
		IReadOnlyCollection<long> workCenterIds,
		DateTimeOffset from,
		DateTimeOffset to,
		CancellationToken cancellationToken);
}
