using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Startup;
using Microsoft.AspNetCore.Builder;

namespace DORSANEX.Messenger.Startup;

public static class WebApplicationExtensions
{
	public static void SetupApplication(
		this WebApplication app)
	{
		_ = app.UseDorsanexMiddleware();
		_ = app.UseDorsanexAuthorization();

		_ = app.UseMvc();

		_ = app.UseDorsanexMicroserviceInfrastructure();

		_ = app.UseDorsanexSwagger("Messenger");
	}
}
