namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметры подключения SignalR.
    /// </summary>
    public class SignalRSubscriptionParams : global::DORSANEX.Core.Microservice.SignalR.SignalRSubscriptionParams
    {
        /// <summary>
        /// Возвращает или задает идентификатор пользователя.
        /// </summary>
        public string? UserSid { get; set; }
    }
}
