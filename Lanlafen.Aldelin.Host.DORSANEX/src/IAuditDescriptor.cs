namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Общий интерфейс для дескрипторов аудитов
    /// </summary>
    public interface IAuditDescriptor<TData>
    {
        /// <summary>
        /// Путь к обрабатываемой командой аудита ресурсу API
        /// </summary>
        string RestPath { get; }

        /// <summary>
        /// Picks the settings this descriptor applies out of the overall audit settings.
        /// </summary>
        IAuditSettings GetAuditSettings(AuditSettings settings);
    }
}
