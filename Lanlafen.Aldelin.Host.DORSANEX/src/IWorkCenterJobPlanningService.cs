using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// With ignoreErrors set, the search for free time goes on past errors.
/// </summary>
public interface IWorkCenterJobPlanningService
{
	/// <summary>
	/// Получить доступное для планирования время выполнения работ на выбранных рабочих центрах.
	/// </summary>
	/// <param name="requests">Запросы на проверке доступности времени.</param>
	/// <param name="ignoreErrors">Необходимо ли игнорировать ошибки при поиске доступного времени.</param>
	/// <param name="cancellationToken">Токен отмены.</param>
	/// <returns>Список со смещениями от начала отрезка, где отдельные "смены" доступны для планирования работ, выражении в секундах.</returns>
	Task<IReadOnlyList<AvailablePlanningTimeSegment>> GetAvailableTimeAsync(
		AvailablePlanningJobTimeRequest[] requests,
		bool ignoreErrors,
		CancellationToken cancellationToken
		);
}
