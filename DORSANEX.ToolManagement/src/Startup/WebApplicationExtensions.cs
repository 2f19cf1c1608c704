/*
 * Builds the request pipeline in order: core middleware, authorization, MVC, microservice
 * infrastructure, then Swagger under the service name.
 */
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Startup;
using Lanlafen.DORSANEX.Swagger;

namespace DORSANEX.ToolManagement.Startup;

public static class WebApplicationExtensions
{
	public static void SetupApplication(this WebApplication app)
	{
		app.UseDorsanexMiddleware();
		app.UseDorsanexAuthorization();
		app.UseMvc();
		app.UseDorsanexMicroserviceInfrastructure();
		app.UseDorsanexSwagger(Api.Constants.ServiceName);
	}
}
