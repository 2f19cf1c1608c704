using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Startup;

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
