using System.Threading.Tasks;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Http;

namespace DORSANEX.Core.Microservice.Middleware
{
    /// <summary>
    /// Класс-middleware, отвечающий за добавление информации о версии микросервиса в заголовки HTTP-ответа.<br/>
    /// Полезен для отслеживания используемой версии микросервиса в процессе тестирования, диагностики или обмена данными между компонентами.
    /// </summary>
    public class VersionInjectionMiddleware
    {
        /// <summary>
        /// Реализация <see cref="RequestDelegate" /> для передачи управления следующему обработчику в цепочке.
        /// </summary>
        private readonly RequestDelegate next;

        /// <summary>
        /// Поставщик данных о версии.
        /// </summary>
        private readonly IApplicationVersionProvider versionProvider;

        /// <summary />
        public VersionInjectionMiddleware(RequestDelegate next, IApplicationVersionProvider versionProvider)
        {
            this.next = next;
            this.versionProvider = versionProvider;
        }

        /// <summary>
        /// Метод, который ASP.NET вызывает автоматически для обработки каждого HTTP-запроса.<br/>
        /// Включает в себя получение версии микросервиса, при помощи <see cref="IApplicationVersionProvider"/>,
        /// для добавления к заголовкам <see cref="HttpContext"/>.<br/>
        /// Вызывается следующий обработчик в конвейере обработки запросов, передавая ему запрос.
        /// </summary>
        /// <param name="context">Объект <see cref="HttpContext" />, содержащий данные текущего HTTP-запроса.<br/>
        /// Используется для добавления заголовка с версией микросервиса в ответ.</param>
        /// <returns>Возвращает <see cref="Task" />. Поскольку обработка запроса может включать асинхронные операции, метод возвращает задачу.</returns>
        public async Task InvokeAsync(HttpContext context)
        {
            // The header is appended before next so it is in place before the response starts;
            // setting it after next could fail once the body has been sent.
            context.Response.Headers.Append("Microservice-version", versionProvider.GetVersion().ToString());
            await next(context);
        }
    }
}
