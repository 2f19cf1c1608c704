using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using DORSANEX.Core.Microservice.Http;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Core.Microservice.Middleware
{
    /// <summary>
    /// Класс-middleware, отвечающий за логирования всех входящих HTTP-запросов и их ответов.<br/>
    /// Записывает в лог данные о запросах, включая их тело, и информацию об ответах, включая причину запроса.
    /// </summary>
    public class LoggingMiddleware
    {
        /// <summary>
        /// Реализация <see cref="RequestDelegate" /> для передачи управления следующему обработчику в цепочке.
        /// </summary>
        private readonly RequestDelegate next;

        /// <summary>
        /// Сервис для работы с сетью, предоставляет данных о сетевых запросах.
        /// </summary>
        private readonly INetworkService networkService;

        /// <summary>
        /// Средство логирования.
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        /// Класс-middleware, отвечающий за логирования всех входящих HTTP-запросов и их ответов.<br/>
        /// Записывает в лог данные о запросах, включая их тело, и информацию об ответах, включая причину запроса.<br/>
        /// Использует <see cref="INetworkService"/> для обработки данных сетевых запросов и <see cref="ILogger"/> для
        /// логирования информации о запросах и ответах.
        /// </summary>
        public LoggingMiddleware(RequestDelegate next,
            INetworkService networkService,
            ILogger<LoggingMiddleware> logger)
        {
            this.next = next;
            this.networkService = networkService;
            this.logger = logger;
        }

        /// <summary>
        /// Метод, который ASP.NET вызывает автоматически для обработки каждого HTTP-запроса.<br/>
        /// Логирует данные запроса вызывая <see cref="LogRequestAsync" />, передаёт управление следующему обработчику в конвейере, и логирует информацию
        /// об ответе, вызывая <see cref="LogResponse" />.
        /// </summary>
        /// <param name="context">Объект <see cref="HttpContext" />, содержащий данные текущего HTTP-запроса.<br/>
        /// Используется для получения информации о запросе и передачи её в логгер.</param>
        /// <returns>Возвращает <see cref="Task" />. Поскольку логирование и обработка запроса может включать асинхронные операции,
        /// метод возвращает задачу.</returns>
        public async Task InvokeAsync(HttpContext context)
        {
            // The body must be read before next runs; afterwards it has already been consumed.
            await LogRequestAsync(context);
            // No try/finally here: if next throws, no response line is logged for this request.
            await next(context);
            LogResponse(context);
        }

        /// <summary>
        /// Метод, вызываемый для логирования деталей входящего HTTP-запроса, включая метод, URL и тело
        /// запроса, если его тип <c>application/json</c>.<br/>
        /// Используется для отладки и анализа выполняемых операций.
        /// </summary>
        /// <param name="context">Объект <see cref="HttpContext" />, содержащий данные текущего запроса.<br/>
        /// Включает информацию о методе запроса, URL и теле запроса.</param>
        /// <returns>Возвращает <see cref="Task" />. Поскольку логирование данных также может включать асинхронные операции,
        /// метод возвращает задачу.</returns>
        private async Task LogRequestAsync(HttpContext context)
        {
            var baseRequestMessage =
                $"Request from {context.Connection.RemoteIpAddress}:{context.Connection.RemotePort} {context.Request.Method} {context.Request.GetDisplayUrl()}";
            // The body is buffered only at Information level, but it is written at Debug, so with
            // Information enabled and Debug off the copy is made and not logged.
            if (logger.IsEnabled(LogLevel.Information) && context.Request.ContentType == "application/json")
            {
                var bodyCopy = await CloneBodyAsync(context.Request.Body);
                // leaveOpen is true so the copy survives the reader and can be handed on to the
                // rest of the pipeline.
                using (var stream = new StreamReader(bodyCopy, Encoding.UTF8, true, 1024, true))
                {
                    var body = stream.ReadToEnd();
                    logger.LogDebug($"{baseRequestMessage}{Environment.NewLine}body parameters: {body}");
                }

                // Rewind so that model binding reads the body from its start.
                bodyCopy.Position = 0;
                context.Request.Body = bodyCopy;
            }
            else
            {
                logger.LogDebug(baseRequestMessage);
            }
        }

        /// <summary>
        /// The whole body is loaded into memory in 1 KB reads with no size limit, so a large
        /// request is fully buffered.
        /// </summary>
        private async Task<MemoryStream> CloneBodyAsync(Stream body)
        {
            var result = new MemoryStream();
            var buffer = new byte[1024];
            int bytesRead;
            while ((bytesRead = await body.ReadAsync(buffer, 0, buffer.Length)) > 0)
            {
                result.Write(buffer, 0, bytesRead);
            }

            result.Position = 0;
            return result;
        }

        /// <summary>
        /// Метод, вызываемый для логирования информации о результате обработки запроса, включая статус ответа.<br/>
        /// Если запрос возвращает ошибку, записывает причину ошибки в лог.<br/>
        /// Используется для отслеживания проблем и диагностики.
        /// </summary>
        /// <param name="context">Объект <see cref="HttpContext" />, содержащий данные текущего запроса.<br/>
        /// Используется для получения статуса ответа и причины ошибки.</param>
        private void LogResponse(HttpContext context)
        {
            // With no reason phrase set, "Unknown request reason" is logged.
            var requestReason = networkService.GetRequestReason(context);
            logger.LogDebug(
                $"Response for {context.Connection.RemoteIpAddress}:{context.Connection.RemotePort} {context.Response.StatusCode} {requestReason}");
        }
    }
}
