using System.Diagnostics.CodeAnalysis;

namespace DORSANEX.Audit
{
    /// <summary>
    /// Константы названий ресурсов.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CommonResources
    {
        /// <summary>
        /// Константа названия ресурса действий пользователя.
        /// </summary>
        public const string UserAction = "UserAction";
        /// <summary>
        /// Константа названия ресурса записей сессии пользователя.
        /// </summary>
        public const string UserSessionRecord = "UserSessionRecord";
        /// <summary>
        /// Константа названия ресурса системных событий.
        /// </summary>
        public const string SecurityAuditAction = "SecurityAuditAction";
    }
}
