/*
 * Holds the result of the builder chain: a name, a Guid, root routes and the exposed options
 * controllers. A null route array or null controllers are replaced by empty values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DORSANEX.Core.Microservice.Descriptors;

namespace DORSANEX.Core.Microservice.MicroserviceOptions
{
    internal class DorsanexMicroserviceOptions
    {
        /// <summary>
        /// This default is always overwritten, because the only constructor assigns Name and
        /// rejects null.
        /// </summary>
        public string Name { get; } = @"UnknownMicroservice";
        public Guid Guid { get; }
        public IReadOnlyCollection<BaseRouteDescriptor> RootRoutes { get; }
        /// <summary>
        /// The settings types exposed through OptionsController&lt;T&gt;; null becomes an empty list.
        /// </summary>
        public ReadonlyOptionsControllers OptionsControllers { get; }

        public DorsanexMicroserviceOptions(string name, Guid guid, BaseRouteDescriptor[]? rootRoutes = null, ReadonlyOptionsControllers optionsControllers = null)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Guid = guid;
            // The array is wrapped rather than copied. The builder passes a fresh array from
            // ToArray.
            RootRoutes = new ReadOnlyCollection<BaseRouteDescriptor>(rootRoutes ?? Array.Empty<BaseRouteDescriptor>());
            OptionsControllers = optionsControllers ?? new ReadonlyOptionsControllers(null);
        }
    }
}
