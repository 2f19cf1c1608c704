/*
 * Reads the system status from ISystemStatusProvider on every request and decides whether the
 * request reaches the rest of the pipeline. While the system is starting or in error, API and
 * SignalR calls get a bare 503. Requests to /Home/Info and paths under it still run, and every
 * other request is redirected there.
 */
using System;
using Lanlafen.Aldelin.Host.Base;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Web
{
    internal class DORSANEXWallMiddleware : IMiddleware
    {
        private readonly ISystemStatusProvider statusResolver;

        public DORSANEXWallMiddleware(ISystemStatusProvider statusResolver)
        {
            this.statusResolver = statusResolver;
        }

        /// <summary>
        /// Gate for the whole pipeline by system status: Running passes, Error and Starting block, Unknown
        /// throws.
        /// </summary>
        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            switch (statusResolver.SystemStatus)
            {
                case SystemStatus.Unknown:
                    // No message is given, and the exception goes up through the pipeline.
                    throw new InvalidOperationException();
                case SystemStatus.Running:
                    await next(context);
                    break;
                case SystemStatus.Error:
                case SystemStatus.Starting:
                    if (context.IsAPIRequest() || context.IsSignalRRequest())
                    {
                        context.Response.StatusCode = StatusCodes.Status503ServiceUnavailable;
                    }
                    else if (context.Request.Path.StartsWithSegments("/Home/Info"))
                    {
                        await next(context);
                    }
                    else
                    {
                        // Redirect answers with a 302 pointing at /Home/Info, and next is not
                        // called.
                        context.Response.Redirect("/Home/Info");
                    }

                    break;
            }
        }
    }
}
