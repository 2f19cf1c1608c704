using System.Net;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.Host
{
    /// <summary>
    /// Сервис для работы с контекстом рабочих центров.
    /// </summary>
    public interface IWorkCenterContextService
    {
        /// <inheritdoc cref="IRealtimeContextService.UpdateEquipmentCustomData(long, string, out MergeRuleViolation[])"/>
        HttpStatusCode UpdateWorkCenterCustomData(long workCenterId, string customDataJson, out MergeRuleViolation[] warnings);

        /// <summary>
        /// Возвращает ресурсный контекст рабочего центра.
        /// </summary>
        /// <param name="workCenterId">Идентификатор рабочего центра.</param>
        /// <returns>Ресурсный контекст рабочего центра.</returns>
        object GetCustomData(long workCenterId);
    }
}
