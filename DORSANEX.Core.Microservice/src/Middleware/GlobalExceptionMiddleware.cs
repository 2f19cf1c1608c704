using System;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using DORSANEX.Core.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DORSANEX.Core.Microservice.Middleware
{
    /// <summary>
    /// Класс-middleware, отвечающий за глобальную обработку исключений в microservice приложениях.<br/>
    /// Перехватывает все исключения, логирует их и возвращает клиенту унифицированный ответ в формате JSON
    /// с соответствующим HTTP-статусом.<br/>
    /// Поддерживает различные типы ошибок: бизнес-исключения, "ресурс не найден", "таймаут" и внутренние ошибки сервера.
    /// </summary>
    public class GlobalExceptionMiddleware
    {
        /// <summary>
        /// Настройки сериализации <see cref="JsonSerializer"/> для модели <see cref="ExceptionInfo"/>.
        /// </summary>
        private static readonly JsonSerializerSettings ExceptionSerializationSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        /// <summary>
        /// Реализация <see cref="RequestDelegate"/>для передачи управления следующему обработчику в цепочке.
        /// </summary>
        private readonly RequestDelegate next;

        /// <summary>
        /// Логгер.
        /// </summary>
        private readonly ILogger<GlobalExceptionMiddleware> logger;

        /// <summary />
        public GlobalExceptionMiddleware(RequestDelegate next, ILogger<GlobalExceptionMiddleware> logger)
        {
            this.next = next;
            this.logger = logger;
        }

        /// <summary>
        /// Выполняет обработку входящего HTTP-запроса. 
        /// Если обработчик выбрасывает исключение, оно передаётся в <see cref="HandleExceptionAsync"/>
        /// для преобразования в HTTP-ответ соответствующего формата и статуса.
        /// </summary>
        /// <param name="context">Объект текущего контекста HTTP-запроса, содержащий информацию о запросе и ответе.</param>
        /// <returns>Задача, представляющая асинхронную операцию обработки запроса.</returns>
        public async Task InvokeAsync(HttpContext context)
        {
            try
            {
                await next(context);
            }
            catch (Exception exception)
            {
                await HandleExceptionAsync(context, exception);
            }
        }

        /// <summary>
        /// Обрабатывает исключительные ситуации, возникающие во время выполнения HTTP-запроса.<br/>
        /// Логирует ошибку, преобразует её в <see cref="ExceptionInfo"/>
        /// и формирует JSON-ответ с соответствующим HTTP-статусом.<br/>
        /// Если ответ уже был начат, исключение пробрасывается дальше, не изменяя направление HTTP-ответа.
        /// </summary>
        /// <param name="context">Объект текущего контекста HTTP-запроса, содержащий информацию о запросе и ответе.</param>
        /// <param name="exception">Перехваченное исключение, которое необходимо обработать.</param>
        /// <returns>Задача, представляющая асинхронную операцию обработки исключения.</returns>
        private async Task HandleExceptionAsync(HttpContext context, Exception exception)
        {
            logger.LogError(exception, "An error occurred while running the application!");

            // Once headers are sent, the status and body can no longer be replaced, so the
            // exception is rethrown with its original stack trace kept.
            if (context.Response.HasStarted)
            {
                ExceptionDispatchInfo.Capture(exception).Throw();
            }

            // Only an AggregateException with exactly one inner exception is unwrapped; with two
            // or more it stays as is and falls to the 500 branch.
            var unwrappedException = UnwrapException(exception);
            var exceptionModel = new ExceptionInfo
            {
                ExceptionMessage = unwrappedException.Message,
                ExceptionType = unwrappedException.GetType().Name
            };

            HttpStatusCode statusCode;
            switch (unwrappedException)
            {
                // BusinessObjectNotFoundException must stay above BusinessException; if it derives
                // from it, swapping the cases would report it as "Business".
                case BusinessObjectNotFoundException:
                    statusCode = HttpStatusCode.BadRequest;
                    exceptionModel.ExceptionGroup = "NotFound";
                    break;
                // Both business cases return 400, so clients tell them apart only by
                // ExceptionGroup.
                case BusinessException:
                    statusCode = HttpStatusCode.BadRequest;
                    exceptionModel.ExceptionGroup = "Business";
                    break;
                case TimeoutException:
                    statusCode = HttpStatusCode.GatewayTimeout;
                    exceptionModel.ExceptionGroup = "Timeout";
                    break;
                // The real message is hidden for unknown errors, though ExceptionType still names
                // the exception class; the full details are in the log.
                default:
                    statusCode = HttpStatusCode.InternalServerError;
                    exceptionModel.ExceptionGroup = "System";
                    exceptionModel.ExceptionMessage = "An internal server error occurred.";
                    break;
            }

            // The camel-case resolver gives keys such as "exceptionMessage"; StackTrace is never
            // filled here, so it is serialized as null.
            var exceptionJson = JsonConvert.SerializeObject(exceptionModel, ExceptionSerializationSettings);
            context.Response.ContentType = "application/json";
            context.Response.StatusCode = (int) statusCode;
            await context.Response.WriteAsync(exceptionJson);
        }

        private static Exception UnwrapException(Exception exception)
        {
            // A Task that faults with a single exception and is waited on synchronously raises it
            // wrapped like this; unwrapping maps it to its real group.
            if (exception is AggregateException { InnerExceptions: { Count: 1 } } aggregateException)
            {
                return aggregateException.InnerExceptions[0];
            }

            return exception;
        }
    }
}
