/*
 * Runs the rest of the pipeline inside a LocalizationScope for the system culture. The using
 * disposes the scope when next completes or throws.
 */
using Microsoft.AspNetCore.Http;
using DORSANEX.Core.Localization;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Web
{
    internal class SystemLocalizationScopeMiddleware : IMiddleware
    {
        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            using (new LocalizationScope(LocalizationManager.SystemCulture))
                await next(context);
        }
    }
}
