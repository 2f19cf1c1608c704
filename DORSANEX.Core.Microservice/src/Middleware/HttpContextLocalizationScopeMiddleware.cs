using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Http;

namespace DORSANEX.Core.Microservice.Middleware
{
    /// <summary>
    /// Класс-middleware, отвечающий за определение <see cref="System.Globalization.CultureInfo" />,
    /// который будет использоваться для локализации в рамках текущего запроса.<br/>
    /// Использует <see cref="LocalizationScope" /> для запуска обработчиков запроса с этим контекстом.
    /// </summary>
    public class HttpContextLocalizationScopeMiddleware
    {
        /// <summary>
        /// Реализация <see cref="RequestDelegate"/>для передачи управления следующему обработчику в цепочке.
        /// </summary>
        private readonly RequestDelegate next;

        /// <summary />
        public HttpContextLocalizationScopeMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        /// <summary>
        /// Метод, который ASP.NET вызывает автоматически для обработки каждого HTTP-запроса.
        /// Включает в себя использование <see cref="LocalizationManager.GetCultureInfo"/> для определения культуры на основе текущего HTTP-запроса.<br/>
        /// <see cref="LocalizationScope" /> инициализируется для выполнения операций в определённом контексте, где определённые настройки культурных/локали
        /// должны применяться ко всем операциям.<br/>
        /// Вызывается следующий обработчик в конвейере обработки запросов, передавая ему запрос.
        /// </summary>
        /// <param name="context">Объект <see cref="HttpContext" />, содержащий данные текущего HTTP-запроса.<br/>
        /// Используется для получения информации о культурной локали, связанной с данным запросом.</param>
        /// <returns>Возвращает <see cref="Task" />. Поскольку обработка запроса может включать асинхронные операции, метод возвращает задачу.</returns>
        public async Task InvokeAsync(HttpContext context)
        {
            // The culture is fixed before any later middleware or action runs, so all of them see
            // the same culture for the request.
            var cultureInfo = LocalizationManager.GetCultureInfo(context);
            // The scope ends when the request finishes, including when an exception escapes, so
            // the culture does not carry over to another request.
            using (new LocalizationScope(cultureInfo))
            {
                await next(context);
            }
        }
    }
}
