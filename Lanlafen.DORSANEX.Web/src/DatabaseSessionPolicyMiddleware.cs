/*
 * Copies the reader preloading policy from a ReaderPreloadingAttribute on the matched endpoint
 * into the injected DatabaseSessionPolicy before the request continues. Endpoints without the
 * attribute leave the policy as it is.
 */
using Microsoft.AspNetCore.Http;
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm.Configuration;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Web
{
    internal sealed class DatabaseSessionPolicyMiddleware : IMiddleware
    {
        private readonly DatabaseSessionPolicy sessionPolicy;

        public DatabaseSessionPolicyMiddleware(DatabaseSessionPolicy sessionPolicy)
        {
            this.sessionPolicy = sessionPolicy;
        }

        public Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            // GetEndpoint returns null until endpoint routing has run, so this step must come
            // after routing for the attribute to be seen.
            if (context.GetEndpoint()?.Metadata.GetMetadata<ReaderPreloadingAttribute>() is {} preloadingAttribute)
            {
                // use reader preloading policy from endpoint metadata
                sessionPolicy.ReaderPreloading = (ReaderPreloadingPolicy)preloadingAttribute.Policy;
            }

            return next(context);
        }
    }
}
