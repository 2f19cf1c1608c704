using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Сервис настроек доступности причин.
    /// </summary>
    public interface IAvailableReasonService
    {
        /// <summary>
        /// Прикрепляет к родителю типы причин.
        /// </summary>
        void AttachToParent(IStructuralUnit owner, AvailableReasonType type);

        /// <summary>
        /// Убирает от родителя типы причин.
        /// </summary>
        void DetachFromParent(IStructuralUnit owner, AvailableReasonType type);

        /// <summary>
        /// Возвращает настройки переопределения причин для указанного типа.
        /// </summary>
        AvailableReasonStoreDto Get(IStructuralUnit owner, AvailableReasonType type);

        /// <summary>
        /// Downtime reasons available for the equipment.
        /// </summary>
        ReasonDto[] GetAvailableDowntimeReasons(long equipmentId);

        /// <summary>
        /// Overtime reasons available for the equipment.
        /// </summary>
        ReasonDto[] GetAvailableOvertimeReasons(long equipmentId);

        /// <summary>
        /// Возвращает упорядоченные причины для структурного подразделения.
        /// </summary>
        /// <param name="unit">Подразделение, чьи причины необходимо вернуть.</param>
        /// <param name="type">Тип причин, которые необходимо вернуть.</param>
        /// <param name="reasonOwner">Фактический владелец (возможно, родитель владельца)</param>
        /// <returns>Упорядоченный коллекция объектов типа <see cref="OrderedReferenceBook"/></returns>
        IEnumerable<OrderedReferenceBook> GetAvailableReasons(IStructuralUnit unit, AvailableReasonType type, out IStructuralUnit reasonOwner);

        /// <summary>
        /// Возвращает системную настройку доступности причин.
        /// </summary>
        AvailableReasonSystemSettings GetSystemSettings();

        /// <summary>
        /// Возвращает причины простоя для станка
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <returns></returns>
        ReasonDto[] GetAvailableSuspendReasons(long equipmentId);

        /// <summary>
        /// Underproduction reasons available for the equipment.
        /// </summary>
        ReasonDto[] GetAvailableUnderproductionReasons(long equipmentId);

        /// <summary>
        /// Сбрасывает настройки для указанного подразделения
        /// </summary>
        void ResetEnterpriseSettings(long id, AvailableReasonType reasonType);

        /// <summary>
        /// Обновляет список причин для подразделения.
        /// </summary>
        void Update(IStructuralUnit owner, AvailableReasonType type, long[] reasonIds);
    }
}
