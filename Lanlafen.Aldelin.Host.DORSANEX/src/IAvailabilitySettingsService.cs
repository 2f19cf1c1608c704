using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Определяет поведение сервиса настроек доступности.  </summary>
    public interface IAvailabilitySettingsService
    {
        /// <summary> Возвращает флаг общей доступности единицы. </summary>
        bool AvailableForUserWhole(IAvailableToTheGroupStructuralUnit unit, string userSid);

        /// <summary> Возвращает флаг доступности станка для пользователя. </summary>
        bool AvailableForUser(long workCenterId, string userSid);
        
        /// <summary> Возвращает флаг доступности единицы для пользователя. </summary>
        bool AvailableForUser(IAvailableToTheGroupStructuralUnit unit, string userSid);

        /// <summary> Возвращает копию настроек доступности для указанной единицы. </summary>
        AvailabilitySettings GetAvailabilitySettings(IAvailableToTheGroupStructuralUnit settingUnit);

        /// <summary> Возвращает флаг доступности хотя бы одной сущности относящейся к данной единице для пользователя. </summary>
        bool HasItemsAvailableForUser(IAvailableToTheGroupStructuralUnit unit, string userSid);

        /// <summary>
        /// Ids of the work centers the user with this SID is allowed to see.
        /// </summary>
        long[] GetAvailableWorkCenterIds(string userSid);
    }
}
