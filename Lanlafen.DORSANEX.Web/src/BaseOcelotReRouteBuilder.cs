/*
 * Builds one Ocelot Route that forwards requests under /incomingRoute/ to the scheme, host and
 * port of uri, beneath outgoingRoute. The constructor normalizes both routes, and the With methods
 * only store values in fields. Build calls InitializeReRoute, which combines
 * InitializeUpstreamPathTemplate, InitializeDownstreamReRouteBuilder and GetUpstreamHttpMethods.
 * Subclasses change the route by overriding those virtual steps, and With calls must come before
 * Build to take effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Ocelot.Configuration;
using Ocelot.Configuration.Builder;
using Ocelot.Infrastructure;
using Ocelot.Values;

namespace Lanlafen.DORSANEX.Web
{
    public abstract class BaseOcelotReRouteBuilder
    {
        #region Protected fields
        protected readonly Uri uri;

        protected string key;

        /// <summary>
        /// Defaults to 0 and goes into the upstream template.
        /// </summary>
        protected int priority;

        /// <summary>
        /// Null unless WithTimeout sets it; passed unchanged to the downstream builder.
        /// </summary>
        protected int? timeout;

        protected string incomingRoute;

        protected string outgoingRoute;

        /// <summary>
        /// The default handler list; WithDelegatingHandlers replaces it entirely rather than adding
        /// to it.
        /// </summary>
        protected string[] delegatingHandlers = new string[] { "OcelotRequestHandler" };
        #endregion

        #region Constructors
        protected BaseOcelotReRouteBuilder(Uri uri, string key, string incomingRoute, string outgoingRoute)
        {
            this.uri = uri;
            this.key = key;
            // Slashes are trimmed from both ends, and then outgoingRoute is rewrapped. For
            // example, "svc/" becomes "/svc/", while null, "" or "/" become "/".
            this.incomingRoute = incomingRoute?.Trim('/');
            this.outgoingRoute = outgoingRoute?.Trim('/');
            this.outgoingRoute = string.IsNullOrEmpty(this.outgoingRoute) ? "/" : "/" + this.outgoingRoute + "/";
        }
        #endregion

        protected UpstreamPathTemplate InitializeUpstreamPathTemplate()
        {
            // The match is case-insensitive and needs at least one character after the trailing
            // slash. With incomingRoute "api/x", the path "/API/x/items" matches but "/api/x" does
            // not.
            var templatePattern = $"^(?i)/{incomingRoute}/.+$";
            var upstreamPathTemplate = new UpstreamPathTemplateBuilder().WithPriority(priority).WithOriginalValue($"/{incomingRoute}/{{request}}").WithTemplate(templatePattern).Build();
            // The pattern is replaced after Build with a Singleline regex, in which "." also
            // matches newlines.
            upstreamPathTemplate.Pattern = RegexGlobal.New(templatePattern, RegexOptions.Singleline);
            return upstreamPathTemplate;
        }

        /// <summary>
        /// Targets the single address taken from uri. The load-balancer key is a fresh Guid on each
        /// call, so separate routes get distinct keys, and the handler names are copied into a new
        /// list. The downstream path is outgoingRoute plus the {request} placeholder, for example
        /// "/svc/{request}", which pairs with the placeholder in the upstream OriginalValue.
        /// </summary>
        protected virtual DownstreamRouteBuilder InitializeDownstreamReRouteBuilder()
        {
            return new DownstreamRouteBuilder()
                .WithDownstreamScheme(uri.Scheme)
                .WithLoadBalancerKey(Guid.NewGuid().ToString())
                .WithDownstreamAddresses(new List<DownstreamHostAndPort>()
                {
                    new DownstreamHostAndPort(uri.Host, uri.Port)
                })
                .WithLoadBalancerOptions(new LoadBalancerOptions("NoLoadBalancer", null, 0))
                .WithCacheOptions(new CacheOptions(null, null, null, null))
                .WithQosOptions(new QoSOptions())
                .WithKey(key)
                .WithTimeout(timeout)
                .WithDelegatingHandlers(new List<string>(delegatingHandlers))
                .WithDownstreamPathTemplate($"{outgoingRoute}{{request}}");
        }

        /// <summary>
        /// Returning an empty list leaves the route open to every HTTP method in Ocelot. Subclasses
        /// return a method list instead.
        /// </summary>
        protected virtual IEnumerable<string> GetUpstreamHttpMethods()
        {
            return Array.Empty<string>();
        }

        /// <summary>
        /// Downstream calls use HTTP/1.1 and no upstream header templates. Each name from
        /// GetUpstreamHttpMethods becomes an HttpMethod in a set, which collapses duplicates.
        /// </summary>
        protected virtual Route InitializeReRoute()
        {
            var upstreamPathTemplate = InitializeUpstreamPathTemplate();
            var downstreamReRoute = InitializeDownstreamReRouteBuilder()
                .WithUpstreamPathTemplate(upstreamPathTemplate)
                .WithDownstreamHttpVersion(new Version(1, 1))
                .WithHttpHandlerOptions(new HttpHandlerOptions()
                {
                    AllowAutoRedirect = false,
                    UseCookieContainer = false,
                    UseTracing = false,
                    UseProxy = false,
                    MaxConnectionsPerServer = 16,
                    PooledConnectionLifeTime = TimeSpan.Zero
                })
                .Build();
            return new Route(downstreamReRoute)
            {
                UpstreamHeaderTemplates = new Dictionary<string, UpstreamHeaderTemplate>(),
                UpstreamHttpMethod = new HashSet<HttpMethod>(GetUpstreamHttpMethods().Select(method => new HttpMethod(method))),
                UpstreamTemplatePattern = upstreamPathTemplate
            };
        }

        #region Re-route parameters initialization
        public BaseOcelotReRouteBuilder WithPriority(int priority)
        {
            this.priority = priority;
            return this;
        }

        /// <summary>
        /// Passing no names clears every handler, and a null array makes Build throw when the list
        /// is copied.
        /// </summary>
        public BaseOcelotReRouteBuilder WithDelegatingHandlers(params string[] handlerNames)
        {
            delegatingHandlers = handlerNames;
            return this;
        }

        public BaseOcelotReRouteBuilder WithTimeout(int? timeout)
        {
            this.timeout = timeout;
            return this;
        }

        #endregion

        public Route Build()
        {
            return InitializeReRoute();
        }
    }
}
