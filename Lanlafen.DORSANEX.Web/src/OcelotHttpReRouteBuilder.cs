/*
 * Route builder that limits an Ocelot route to the HTTP methods set in a MicroserviceHttpMethod
 * flags value. The constructor turns the flags into upper-case method names once.
 * GetUpstreamHttpMethods hands those names to the base InitializeReRoute, and
 * InitializeDownstreamReRouteBuilder adds handler options to the base builder.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using System;
using Ocelot.Configuration.Builder;
using Ocelot.Configuration;

namespace Lanlafen.DORSANEX.Web
{
    public class OcelotHttpReRouteBuilder : BaseOcelotReRouteBuilder
    {

        /// <summary>
        /// All enum values except Any and None (the single methods), used to split a flags value into method names.
        /// </summary>
        public readonly static MicroserviceHttpMethod[] Methods =
            Enum.GetValues(typeof(MicroserviceHttpMethod))
                .OfType<MicroserviceHttpMethod>()
                .Except(new MicroserviceHttpMethod[] { MicroserviceHttpMethod.Any, MicroserviceHttpMethod.None })
                .ToArray();

        private string[] httpMethods;

        #region Constructors
        public OcelotHttpReRouteBuilder(Uri uri, string key, string incomingRoute, string outgoingRoute, MicroserviceHttpMethod httpMethod) : base(uri, key, incomingRoute, outgoingRoute)
        {
            httpMethods = FlagsAsStrings(httpMethod);
        }
        #endregion

        protected override DownstreamRouteBuilder InitializeDownstreamReRouteBuilder()
        {
            return base.InitializeDownstreamReRouteBuilder().WithHttpHandlerOptions(new HttpHandlerOptions()
            {
                AllowAutoRedirect = false,
                UseCookieContainer = false,
                UseTracing = false,
                UseProxy = true,
                MaxConnectionsPerServer = 0, //Does not set default limitation by number of connections
                PooledConnectionLifeTime = TimeSpan.Zero
            });
        }

        protected override IEnumerable<string> GetUpstreamHttpMethods()
        {
            return httpMethods;
        }

        /// <summary>
        /// Tests each single method in Methods against the flags value, keeping enum value order.
        /// With two method flags set, the result holds those two names in upper case. A value
        /// containing none of the single methods yields an empty array, which leaves the route open
        /// to every method.
        /// </summary>
        private static string[] FlagsAsStrings(MicroserviceHttpMethod microserviceHttpMethod)
        {
            return Methods.Where(x => microserviceHttpMethod.HasFlag(x)).Select(x => x.ToString().ToUpper()).ToArray();
        }
    }
}
