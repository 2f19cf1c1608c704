/*
 * Maps the core OData route at "odata/core". It uses the model built from CoreOdataModelBuilder
 * and the default attribute-routing conventions extended with GenericControllerRoutingConvention.
 */
using System.Collections.Generic;
using DORSANEX.Core.Microservice.OData;
using DORSANEX.Core.Odata.ModelFactory;
using DORSANEX.Core.Odata.Routing;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Routing.Conventions;
using Microsoft.AspNetCore.Routing;
using Microsoft.OData;

namespace DORSANEX.Core.Microservice.Startup
{
    internal class ODataCoreRouteSetup
    {
        private readonly CoreOdataModelBuilder modelBuilder;

        public ODataCoreRouteSetup(CoreOdataModelBuilder modelBuilder)
        {
            this.modelBuilder = modelBuilder;
        }

        public void Configure(IRouteBuilder routeBuilder)
        {
            // The model is built once per Configure call, and the route container shares that
            // instance as a singleton.
            var model = new OdataModelFactory().Build(modelBuilder);
            //Map route
            routeBuilder.MapODataServiceRoute("ODataCoreRoute", "odata/core",
                containerBuilder => {
                    containerBuilder.AddService<Microsoft.OData.Edm.IEdmModel>(Microsoft.OData.
                        ServiceLifetime.Singleton, sp => model);
                    containerBuilder.AddService<IEnumerable<IODataRoutingConvention>>(Microsoft.OData.ServiceLifetime.Singleton
                        , sp =>
                        {
                            // The route name passed here must match the name given to
                            // MapODataServiceRoute.
                            var rules = ODataRoutingConventions
                                .CreateDefaultWithAttributeRouting("ODataCoreRoute"
                                , routeBuilder);
                            // The generic convention is appended after the defaults. It is
                            // constructed from the list before being added, so its own convention
                            // array does not contain itself.
                            rules.Add(new GenericControllerRoutingConvention(rules));
                            return rules;
                        });
                });
        }
    }
}
