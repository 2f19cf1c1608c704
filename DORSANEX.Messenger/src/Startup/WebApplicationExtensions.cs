/*
 * Builds the request pipeline after Build, placing the custom middleware and authorization ahead
 * of MVC, then adding the microservice infrastructure and Swagger.
 */
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Startup;
using Microsoft.AspNetCore.Builder;
using Lanlafen.DORSANEX.Swagger;

namespace DORSANEX.Messenger.Startup;

public static class WebApplicationExtensions
{
	public static void SetupApplication(
		this WebApplication app)
	{
		app.UseDorsanexMiddleware();
		app.UseDorsanexAuthorization();

		_ = app.UseMvc();

		app.UseDorsanexMicroserviceInfrastructure();

		_ = app.UseDorsanexSwagger("Messenger");
	}
}
