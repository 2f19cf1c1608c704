/*
 * Root route a service exposes, compared by route text alone.
 */
using System;

namespace DORSANEX.Core.Microservice.Descriptors
{
    public abstract class BaseRouteDescriptor
    {
        public string Route { get; }

        public BaseRouteDescriptor(string route)
        {
            Route = route;
        }

        public override bool Equals(object obj)
        {
            // The == here compares references, because both operands are typed as object.
            if (obj == this)
            {
                return true;
            }

            if (!(obj is BaseRouteDescriptor descriptor))
            {
                return false;
            }

            // Routes compare by ordinal, case-sensitive string equality, so "/Api" and "/api"
            // differ.
            return Route == descriptor.Route;
        }

        public override int GetHashCode()
        {
            var hash = new Tuple<string>(Route);
            return hash.GetHashCode();
        }
    }
}
