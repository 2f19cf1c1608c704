namespace DORSANEX.Core.Microservice.Middleware
{
    /// <summary>
    /// Структура данных, описывающая сообщения об ошибках для стандартизации обмена API.
    /// </summary>
    public class ExceptionInfo
    {
        /// <summary>
        /// Описание ошибки.
        /// </summary>
        public string? ExceptionMessage { get; set; }

        /// <summary>
        /// Тип ошибки. Свойство указывает на &lt;наследника <see cref="System.Exception" />&gt; или <data cref="Nullable" />.
        /// </summary>
        public string? ExceptionType { get; set; }

        /// <summary>
        /// Categorized error name (“NotFound”, “Business”, etc.)
        /// </summary>
        public string? ExceptionGroup { get; set; }

        /// <summary>
        /// StackTrace.
        /// </summary>
        public string? StackTrace { get; set; }
    }
}
