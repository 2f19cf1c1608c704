// Stands in for the data-collection server's REST API, the routes the host's
// DorsanexServerSettingsRestClient and DorsanexServerEnrollmentClient (Lanlafen.Aldelin.Host.DORSANEX) call, with bodies in
// Newtonsoft JSON as they send and read them; plus the stand-in's own routes: POST standin/events for
// an event of a driver state (see Events), GET standin/drivers/{id}/variables for the values written to
// a driver (by variable URL), which no machine takes.
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Contracts.Security;
using Newtonsoft.Json;

namespace DataCollectionServer;

public static class RestApi
{
    public static void Map(WebApplication app)
    {
        var drivers = app.Services.GetRequiredService<Drivers>();
        var settings = app.Services.GetRequiredService<ServerSettings>();
        var events = app.Services.GetRequiredService<Events>();

        app.Use(async (context, next) =>
        {
            try
            {
                await next(context);
            }
            catch (Exception e) when (e is KeyNotFoundException or ArgumentException or InvalidOperationException or JsonException)
            {
                context.Response.StatusCode = e is KeyNotFoundException ? StatusCodes.Status404NotFound : StatusCodes.Status400BadRequest;
                await context.Response.WriteAsync(e.Message);
            }
        });

        app.MapGet("api/Ping/ping", () => Results.Ok());
        app.MapPost("api/auth/hostEnrollment", async (HttpRequest request) =>
        {
            var enrollment = await Body<DorsanexServerHostEnrollmentRequest>(request);
            if (string.IsNullOrWhiteSpace(enrollment.PublicKey))
                throw new ArgumentException("The enrollment request carries no public key.");
            settings.HostPublicKey = enrollment.PublicKey;
            return Results.Ok();
        });

        app.MapGet("api/Licenses/serverInfo", () => Json(settings.GetServerInfo()));
        app.MapPost("api/Licenses/install", async (HttpRequest request) =>
        {
            await settings.InstallLicenseAsync((await Body<InstallLicenseRequest>(request)).License);
            return Results.Ok();
        });
        app.MapGet("api/Licenses/validate", () => Json(settings.ValidateLicense().Fields));

        app.MapGet("api/Drivers", () => Json(drivers.GetDrivers()));
        app.MapGet("api/Drivers/driversStatus", () => Json(drivers.GetDriversStatus()));
        app.MapPost("api/Drivers/install", async (HttpRequest request) =>
            Json(await drivers.InstallDriverAsync(await Body<DriverConfigurationInfo>(request), request.HttpContext.RequestAborted)));
        app.MapGet("api/Drivers/{driverIdentifier:guid}/configuration", (Guid driverIdentifier) => Json(drivers.GetDriverConfiguration(driverIdentifier)));
        app.MapGet("api/Drivers/{driverIdentifier:guid}/info", (Guid driverIdentifier) => Json(drivers.GetDriverInfo(driverIdentifier)));
        app.MapGet("api/Drivers/{driverIdentifier:guid}/states", (Guid driverIdentifier) => Json(drivers.GetDriverStates(driverIdentifier)));
        app.MapGet("api/Drivers/{driverIdentifier:guid}/states/{driverStateIdentifier:guid}", (Guid driverIdentifier, Guid driverStateIdentifier) =>
            Json(drivers.GetDriverState(driverIdentifier, driverStateIdentifier)));
        app.MapPost("api/Drivers/{driverIdentifier:guid}/writeVariable", async (Guid driverIdentifier, HttpRequest request) =>
        {
            var write = await Body<WriteVariableRequest>(request);
            await drivers.WriteVariableByUrlAsync(driverIdentifier, write.Url, write.Values, request.HttpContext.RequestAborted);
            return Results.Ok();
        });
        app.MapPost("api/Settings/importDriverSettings", async (HttpRequest request) =>
        {
            var import = await Body<ImportDriverSettingsRequest>(request);
            drivers.ImportDriverSettings(import.DriverIdentifier, import.XmlDriverImport);
            return Results.Ok();
        });

        app.MapGet("api/EventTransports", () => Json(settings.GetEventTransports()));
        app.MapPost("api/EventTransports", async (HttpRequest request) =>
        {
            settings.AddEventTransport(await Body<EventTransportInfo>(request));
            return Results.Ok();
        });

        app.MapPost("standin/events", async (HttpRequest request) =>
        {
            var sent = await Body<EventInfo>(request);
            return Json(events.Emit(sent.DriverIdentifier, sent.DriverStateIdentifier, sent.Names, sent.Values));
        });
        app.MapGet("standin/drivers/{driverIdentifier:guid}/variables", (Guid driverIdentifier) => Json(drivers.GetVariables(driverIdentifier)));
    }

    private static async Task<T> Body<T>(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync())
            ?? throw new ArgumentException($"The request carries no {typeof(T).Name}.");
    }

    private static IResult Json(object value) => Results.Content(JsonConvert.SerializeObject(value), "application/json");

    private sealed class InstallLicenseRequest
    {
        public string License { get; set; }
    }

    private sealed class WriteVariableRequest
    {
        public string Url { get; set; }

        public string[] Values { get; set; }
    }

    private sealed class ImportDriverSettingsRequest
    {
        public Guid DriverIdentifier { get; set; }

        public string XmlDriverImport { get; set; }
    }
}
