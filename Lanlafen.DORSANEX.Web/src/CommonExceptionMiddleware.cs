using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Web
{
    /// <summary>
    /// Turns an exception thrown further down the pipeline into the JSON error reply the exception
    /// handler builds (the same body the proxy handlers send), with its status code.
    /// </summary>
    internal class CommonExceptionMiddleware : IMiddleware
    {
        private readonly IApiExceptionHandler exceptionHandler;
        private readonly ILogger<CommonExceptionMiddleware> logger;

        public CommonExceptionMiddleware(IApiExceptionHandler exceptionHandler, ILogger<CommonExceptionMiddleware> logger)
        {
            this.exceptionHandler = exceptionHandler;
            this.logger = logger;
        }

        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            try
            {
                await next(context);
            }
            catch (Exception exception) when (!context.Response.HasStarted)
            {
                logger.LogError(exception, "Error processing request '{Path}'.", context.Request.Path);
                var errorInfo = exceptionHandler.BuildExceptionInfo(exception, context.GetUserSID());
                context.Response.Clear();
                context.Response.StatusCode = errorInfo.StatusCode;
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(JsonConvert.SerializeObject(
                    errorInfo.ExceptionObject,
                    new JsonSerializerSettings { ContractResolver = new CustomContractResolver() }));
            }
        }
    }
}
