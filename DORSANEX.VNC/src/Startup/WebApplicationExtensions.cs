using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Startup;
using Microsoft.AspNetCore.Builder;
using Lanlafen.DORSANEX.Swagger;

namespace DORSANEX.VNC.Startup;

public static class WebApplicationExtensions
{
  public static void SetupApplication(this WebApplication app)
  {
    // Order matters: authorization runs before websockets and MVC, so sockets and pages are only
    // reached after it.
    app.UseDorsanexMiddleware();
    app.UseDorsanexSwagger("VNC");
    app.UseStaticFiles(new StaticFileOptions { RequestPath = "/web" });
    app.UseDorsanexAuthorization();
    app.UseWebSockets();
    app.UseMvc(routes => { routes.MapRoute("default", "{controller=Vnc}/{action=List}/{id?}"); });
    app.UseDorsanexMicroserviceInfrastructure();
  }
}
