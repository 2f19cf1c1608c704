/*
 * Routes OData requests whose path names a registered options type to that type's generic options
 * controller. SelectAction looks the path up in the microservice's options-controller registry and
 * collects the action descriptors declared by that closed controller type. Each navigation-source
 * convention then narrows the candidates by action name in turn. It returns null when there is no
 * OData path or the path is not registered, which leaves the request to other conventions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNet.OData.Routing.Conventions;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData.Edm;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.MicroserviceOptions;

namespace DORSANEX.Core.Odata.Routing
{
    public class GenericControllerRoutingConvention : IODataRoutingConvention
    {
        private readonly NavigationSourceRoutingConvention[] baseConventions;

        public GenericControllerRoutingConvention(IList<IODataRoutingConvention> baseConventions)
        {
            if (baseConventions == null)
            {
                throw new ArgumentNullException(nameof(baseConventions));
            }

            // Only NavigationSourceRoutingConvention entries are kept. ToArray copies the list as
            // it is now, so entries added later, including this convention itself, are not
            // consulted.
            this.baseConventions = baseConventions
                .OfType<NavigationSourceRoutingConvention>().ToArray();
        }

        public IEnumerable<ControllerActionDescriptor> SelectAction(RouteContext routeContext)
        {
            if (routeContext == null)
            {
                throw new ArgumentNullException(nameof(routeContext));
            }

            var serviceProvider = routeContext.HttpContext.RequestServices;
            var descriptorCollectionProvider = serviceProvider.GetRequiredService<IActionDescriptorCollectionProvider>();
            var microserviceOptions = serviceProvider.GetRequiredService<DorsanexMicroserviceOptions>();

            var odataPath = routeContext.RouteData.Values["odataPath"]?.ToString();
            // Matching ignores case because the registry lowercases the name, so a path of
            // "ServiceOptions" finds the key "serviceoptions". The whole path must equal the name,
            // so "serviceoptions/x" finds nothing.
            if (odataPath == null || !microserviceOptions.OptionsControllers.TryGetControllerInfo(odataPath, out var option))
            {
                return null;
            }

            var availableActions = descriptorCollectionProvider.ActionDescriptors.Items
                .OfType<ControllerActionDescriptor>().Where(x => x.ControllerTypeInfo?.AsType() == option.OptionsController).ToArray();

            // The controller name is the CLR name of the closed generic type, for example
            // "OptionsController`1".
            var selectControllerResult = new Microsoft.AspNet.OData.Routing.Conventions.SelectControllerResult(option.OptionsController.Name, null);
            foreach (var baseConvention in baseConventions)
            {
                if (availableActions.Length == 0)
                {
                    break;
                }

                var actionName = baseConvention.SelectAction(routeContext, selectControllerResult, availableActions);
                // An empty action name leaves the candidates unchanged. A non-empty one filters
                // them, and the loop stops once no candidates remain.
                if (!string.IsNullOrEmpty(actionName))
                {
                    availableActions = availableActions.Where(x => x.ActionName == actionName).ToArray();
                }
            }

            return availableActions;
        }
    }
}
