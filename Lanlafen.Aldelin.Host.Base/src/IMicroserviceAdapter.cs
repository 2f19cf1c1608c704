using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>
    /// Адаптер для работы со взаимодействия с микросервисом
    /// </summary>
    public interface IMicroserviceAdapter
    {
        /// <summary>
        /// Метод для получения разрешений из микросервиса
        /// </summary>
        /// <param name="remoteUri">адресс удаленного микросервиса</param>
        /// <param name="cancellationToken">токен отмены</param>
        Task<ApplicationPermissionDescriptor[]> GetAvailablePermissionsAsync(Uri remoteUri, CancellationToken cancellationToken = default);

        /// <summary>
        /// Метод для обновления s2s токена в микросервисе
        /// </summary>
        /// <param name="microserviceRootUri">uri микросервиса</param>
        /// <param name="newSecurityToken">новый токен безопасности</param>
        /// <param name="cancellationToken">токен отмены</param>
        Task RefreshMicroserviceSecurityTokenAsync(Uri microserviceRootUri, Guid newSecurityToken, CancellationToken cancellationToken = default);
        
        /// <summary>
        /// Метод для получения настроек подключения микросервиса
        /// </summary>
        /// <param name="remoteRootUri">uri удаленного микросервиса</param>
        /// <param name="cancellationToken">токен отмены</param>
        Task<MicroserviceDescriptor> GetRemoteMicroserviceSettingsAsync(Uri remoteRootUri, CancellationToken cancellationToken = default);

        /// <summary>
        /// Метод для получения ссылки для старта телеграм бота 
        /// </summary>
        /// <param name="token">токен</param>
        /// <param name="cancellationToken">токен отмены</param>
        Task<string> GetTelegramDeepLinkAsync(string token, CancellationToken cancellationToken = default);

        /// <summary>
        /// Вызывается в момент обновления лицензии для указанного микросервиса.
        /// Принимает название микросервиса, лицензия которого была обновлена
        /// </summary>
        /// <param name="microserviceName">название микросервиса, лицензия которого была обновлена</param>
        Task RefreshMicroserviceLicenseAsync(string microserviceName);
    }
}
