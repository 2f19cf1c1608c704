using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Общий интерфейс для сервиса подготовки модели некоторого действия пользователя для аудита
    /// </summary>
    internal interface IAuditModelAction
    {
        /// <summary>
        /// Применить подготовку модели для сохранения в аудит
        /// </summary>
        /// <param name="context">Контекст http-запроса</param>
        /// <param name="resultModel">Конечная модель</param>
        bool Apply(AuditActionContext context, AuditActionModel resultModel);
    }
}
