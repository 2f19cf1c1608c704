/*
 * HTTP root route with the methods it accepts, which default to Any.
 */
using System;

namespace DORSANEX.Core.Microservice.Descriptors
{
    public class HttpRouteDescriptor : BaseRouteDescriptor
    {
        public MicroserviceHttpMethod HttpMethods { get; }

        public HttpRouteDescriptor(string route, MicroserviceHttpMethod httpMethods = MicroserviceHttpMethod.Any) : base(route)
        {
            HttpMethods = httpMethods;
        }

        public override bool Equals(object obj)
        {
            // Equal only to another HTTP descriptor with the same route and the same methods; a
            // socket descriptor with the same route never matches.
            return base.Equals(obj) && obj is HttpRouteDescriptor descriptor && HttpMethods == descriptor.HttpMethods;
        }

        public override int GetHashCode()
        {
            // Mixes the route hash with the methods, so equal descriptors hash alike.
            var hash = new Tuple<int, MicroserviceHttpMethod>(base.GetHashCode(), HttpMethods);
            return hash.GetHashCode();
        }
    }
}
