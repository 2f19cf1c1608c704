using DORSANEX.Core.Microservice.Startup;
using DORSANEX.Core.Microservice;
using DORSANEX.Kpi.Properties;
using Microsoft.AspNetCore.Builder;
using DORSANEX.Core.Odata.ModelFactory;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.Extensions.Hosting;
using Lanlafen.DORSANEX.Swagger;

namespace DORSANEX.Kpi;

public static class WebApplicationExtensions
{
    public static void SetupApplication(this WebApplication app)
    {
        // The detailed exception page is shown only in the Development environment.
        if (app.Environment.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }
        // Order matters here: DORSANEX middleware and Swagger come before authorization, and
        // authorization must run before MVC handles the request.
        app.UseDorsanexMiddleware();
        app.UseDorsanexSwagger(Constants.ServiceName);
        app.UseDorsanexAuthorization();
        // The KPI controllers' OData model is served under "odata", the route their ODataRoute
        // attributes name, with the query options their EnableQuery actions take.
        app.UseMvc(routes =>
        {
            routes.Select().Filter().OrderBy().Expand().Count().MaxTop(null);
            routes.MapODataServiceRoute("odata", "odata",
                new OdataModelFactory().Build(app.Services.GetRequiredService<IOdataModelBuilder>()));
        });
        app.UseDorsanexMicroserviceInfrastructure();
    }
}
