using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Общий интерфейс сервиса настроек аудита
    /// </summary>
    public interface IAuditSettings
    {
        /// <summary>
        /// Setting that turns saving of this audit on or off.
        /// </summary>
        IBooleanSetting Save { get; }

        IRabbitMqAuditSettings RabbitQueueSettings { get; }
    }
}
