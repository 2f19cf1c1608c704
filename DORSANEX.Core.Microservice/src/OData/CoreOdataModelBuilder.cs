/*
 * Declares the core OData model. It adds a RefreshSecurityToken action taking a GatewaySecurity
 * parameter, an ApplicationDescriptor singleton, the HTTP method enum, and the socket and HTTP
 * route descriptor complex types. It then adds one entity type and one singleton for each options
 * type in the microservice's registry, which are what GenericControllerRoutingConvention later
 * resolves by path.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Microservice.MicroserviceOptions;
using DORSANEX.Core.Microservice.Authorization;
using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Odata.ModelFactory;
using Microsoft.AspNet.OData.Builder;

namespace DORSANEX.Core.Microservice.OData
{
    internal class CoreOdataModelBuilder : IOdataModelBuilder
    {
        private readonly DorsanexMicroserviceOptions microserviceOptions;

        public CoreOdataModelBuilder(DorsanexMicroserviceOptions microserviceOptions)
        {
            this.microserviceOptions = microserviceOptions;
        }
        public void Build(ODataConventionModelBuilder builder)
        {
            builder.Action("RefreshSecurityToken").Parameter<GatewaySecurity>("gatewaySecurity");
            builder.Singleton<ApplicationDescriptor>("ApplicationDescriptor");
            builder.EnumType<MicroserviceHttpMethod>();

            var socketRoute = builder.ComplexType<SocketRouteDescriptor>();
            socketRoute.Property(x => x.IsSocket).AddedExplicitly = true;
            socketRoute.Property(x => x.Route).AddedExplicitly = true;

            var httpRoute = builder.ComplexType<HttpRouteDescriptor>();
            httpRoute.EnumProperty(x => x.HttpMethods).AddedExplicitly = true;
            httpRoute.Property(x => x.Route).AddedExplicitly = true;
            
            foreach (var optionsControllerInfo in this.microserviceOptions.OptionsControllers)
            {
                var entity = builder.AddEntityType(optionsControllerInfo.OptionsType);
                // The singleton uses the type name as written, for example "ServiceOptions".
                // Routing lowercases the path before matching the registry key "serviceoptions",
                // so both spellings resolve.
                builder.AddSingleton(optionsControllerInfo.OptionsType.Name, entity);
            }
        }

    }
}
