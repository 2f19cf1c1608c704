/*
 * Configures the web host's dependency injection container in a single pass over builder.Services:
 * authorization policies made from the public static fields of a permissions class, shared host
 * modules, one system initializer reached through three registrations, sessions, MVC with tuned
 * Newtonsoft JSON, SignalR, data objects, a configuration-driven pipeline and the middleware
 * types. It only adds registrations, so it has to run before the application is built.
 */
using System.Collections.Generic;
using System.Reflection;
using DORSANEX.Adapter.Core;
using DORSANEX.Core.DO;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Authorization;
using DORSANEX.Core.Microservice.Descriptors.Services;
using DORSANEX.Core.Microservice.Http;
using DORSANEX.Core.Microservice.SignalR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Identity.Web.UI;
using Microsoft.SCIM;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Host.Analytics;
using Lanlafen.DORSANEX.Host.Analytics.Controllers;
using Lanlafen.DORSANEX.Host.Journals;
using Lanlafen.DORSANEX.Host.Maintenance;
using Lanlafen.Orm.Configuration;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Common;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Web;

public static class WebServiceCollectionExtensions
{
    public static string ApiVersion => $"v{typeof(Program).Assembly.GetName().Version.Major}.{typeof(Program).Assembly.GetName().Version.Minor}";

    /// <summary>
    /// Reflects over the public static fields, const fields included, and returns for each one the
    /// string form of its value (null when the value is null), the field name and the container
    /// type; the Select is deferred, so the fields are read only when the sequence is enumerated.
    /// </summary>
    private static IEnumerable<(string claim, string CorePermissionName, Type permissionContainer)> ExtractPermissions(Type permissionsContainer)
    {
        var permissions = permissionsContainer.GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(x => (claim: x.GetValue(null)?.ToString(), CorePermissionName: x.Name, permissionContainer: permissionsContainer));

        return permissions;
    }

    public static void AddServices(this WebApplicationBuilder builder)
    {
        var services = builder.Services;
        
        services.AddHttpContextAccessor();
        
        var permissions = ExtractPermissions(typeof(CorePermissions));
        
        // The permission sequence is enumerated inside this callback, when authorization options
        // are built; each policy is named by a claim value and requires a claim of that same type.
        services.AddAuthorization(cfg =>
        {
            foreach (var p in permissions)
            {
                cfg.AddPolicy(p.claim, x => x.RequireClaim(p.claim));
            }
        });

        services.AddCommonServices();
        services.AddSecurityServices();
        services.AddDorsanexHostServices();
        services.AddMaintenance();
        services.AddJournals();

        services.AddSingleton<DomainBuilder>();
        // One SystemInitializer singleton is shared: the status provider and the hosted service
        // both resolve that instance, so the reported status comes from the same object that runs
        // at startup.
        services.AddSingleton<SystemInitializer, SystemInitializer>();
        services.AddSingleton<ISystemStatusProvider>(x => x.GetRequiredService<SystemInitializer>());
        services.AddHostedService(x => x.GetRequiredService<SystemInitializer>());
        services.AddResponseCompression();

        services.AddProxySwagger(SwaggerConstants.CommonName, ApiVersion);

        services.AddMemoryCache();

        // Sessions expire after 30 idle minutes; the cookie is hidden from scripts, but it is not
        // limited to HTTPS and sends no SameSite attribute.
        services.AddSession(options =>
        {
            options.IdleTimeout = TimeSpan.FromMinutes(30);
            options.Cookie.HttpOnly = true;
            options.Cookie.Name = "DORSANEXHost6.Session";
            options.Cookie.SameSite = SameSiteMode.Unspecified;
            options.Cookie.SecurePolicy = CookieSecurePolicy.None;
        });

        services
            .AddControllersWithViews(options =>
            {
                // Without the string formatter, a string returned by an action goes through the
                // JSON formatter and is written as a quoted JSON string.
                options.OutputFormatters.RemoveType<Microsoft.AspNetCore.Mvc.Formatters.StringOutputFormatter>();


                options.Filters.Add<OrmValidationActionFilterAttribute>();
                // Order 4 places the activity filter after the validation filter, which keeps the
                // default order 0.
                options.Filters.Add(typeof(UserActivityFilterAttribute), 4);
            })
            .AddNewtonsoftJson(options =>
            {

                options.SerializerSettings.Converters.Add(new GridRequestJsonConverter());
                options.SerializerSettings.Converters.Add(new ExceptionJsonConverter());
                // Together with TypeNameHandling.Objects, object payloads carry a $type with the
                // full assembly name, and the binder below resolves those names.
                options.SerializerSettings.TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full;
                options.SerializerSettings.ContractResolver = new Lanlafen.Aldelin.Host.DORSANEX.Analitycs.CustomContractResolver();
                options.SerializerSettings.TypeNameHandling = TypeNameHandling.Objects;
                options.SerializerSettings.SerializationBinder = new ProgramTypesSerializationBinder();
                // DateTime values are converted to the server's local time zone.
                options.SerializerSettings.DateTimeZoneHandling = DateTimeZoneHandling.Local;
                // Reference cycles are skipped instead of throwing during serialization.
                options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                options.SerializerSettings.Converters.Add(new TimeSpanJsonConverter());
                options.SerializerSettings.Converters.Add(new ExtraFieldsJSonConverter());
            })
            .AddMicrosoftIdentityUI()
            .AddApplicationPart(typeof(Lanlafen.Aldelin.Host.DORSANEX.DorsanexHostInitializer).Assembly) // Controllers
            .AddApplicationPart(typeof(Lanlafen.Aldelin.Host.Security.SecurityInitializer).Assembly)
            .AddApplicationPart(typeof(ControllerTemplate).Assembly)
            .AddApplicationPart(typeof(AnalyticsController).Assembly) // Analytics
            ;
        
        services.AddTransient<IApplicationDescriptorService, HostApplicationDescriptorService>();
        services.AddTransient<IGatewaySecurityService, HostGatewaySecurityService>();
        services.AddSingleton<INetworkService, NetworkService>();
        services.AddDorsanexLocalization();
        services.AddOcelotCustom();
        services.AddSingleton<IApiExceptionHandler, ApiExceptionHandler>();
        services.AddSingleton<EquipmentStateRecordContextSingleton>();
        services.AddSignalRSubscriptions<ISignalRClient>();
        
        services.AddSignalR(options =>
        {
            // Clients receive server exception messages in hub errors.
            options.EnableDetailedErrors = true;
        }).AddNewtonsoftJsonProtocol(options =>
        {
            // This converter applies only to SignalR payloads and does not affect the MVC JSON
            // settings.
            options.PayloadSerializerSettings.Converters.Add(new DriverConfigurationInfoJsonConverter());
        });
        
        services.AddDorsanexDataObjects(_ => new DomainConfiguration());
        services.RegisterPipeline(builder.Configuration);
        
        // Registering these types does not add them to the request pipeline; their order is set
        // where the app uses them.
        services.AddTransient<SecurityAuditMiddleware>();
        services.AddTransient<CommonExceptionMiddleware>();
        services.AddTransient<SystemLocalizationScopeMiddleware>();
        services.AddTransient<DORSANEXWallMiddleware>();
        services.AddTransient<DatabaseSessionPolicyMiddleware>();
        services.AddTransient<OrmSessionMiddleware>();
        services.AddTransient<ImpersonateMiddleware>();
        services.AddTransient<DorsanexServerProxyAuthorizationMiddleware>();
        services.AddAnalyticsServices();
    }
}
