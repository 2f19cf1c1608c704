using System.Security.Principal;
using DORSANEX.Core.DO;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace HostBase.Tests;

/// <summary>A user entity of the test host; the web host's own user type lives in Lanlafen.Aldelin.Host.DORSANEX.</summary>
public class TestUser(string sid) : User(sid)
{
}

/// <summary>Creates <see cref="TestUser"/>s, as the web host's user factory creates its users.</summary>
public class TestUserFactory : IUserFactory
{
    public UserModel CreateUserModel() => new();

    public User CreateUser(UserModel userModel, string sid, IQueryable<User> usersQuery)
    {
        userModel ??= new UserModel { DisplayName = Guid.NewGuid().ToString() };
        return new TestUser(sid) { DisplayName = userModel.DisplayName, Name = userModel.Name, Surname = userModel.Surname };
    }

    public long UpdateUser(UserModel userModel, User user, IQueryable<User> usersQuery, bool provisioned = false) => throw new NotSupportedException();
}

/// <summary>The user lookups the security services ask the web host for (Lanlafen.Aldelin.Host.DORSANEX's SecurityDataService).</summary>
public class TestSecurityDataService : ISecurityDataService
{
    public User GetEntity(long userId, bool includeDeleted = false) => Query.Single<User>(userId);

    public IQueryable<T> Get<T>(bool includeDeleted = false) => throw new NotSupportedException();
    public T Get<T>(long userId, bool includeDeleted = false) => throw new NotSupportedException();
    public ActiveDirectoryUser GetActiveDirectoryUser(string sid) => throw new NotSupportedException();
    public ActiveDirectoryUser[] GetActiveDirectoryUserList() => throw new NotSupportedException();
    public T GetSystem<T>() => throw new NotSupportedException();
    public UserInfo GetUserByBarcodeLogin(string barcode) => throw new NotSupportedException();
    public UserInfo GetUserByFormLogin(string login) => new(Query.All<FormLogin>().Single(l => l.Login == login).User);
    public UserInfo GetUserByWindowsUserSid(string SID) => throw new NotSupportedException();
    public string GetSidByWinLogin(string login) => throw new NotSupportedException();
    public Contact GetUserContact(long contactId) => throw new NotSupportedException();
    public IQueryable<ContactModel> GetUserContacts(long userId) => throw new NotSupportedException();
    public WindowsLogin GetWindowsLoginByUserSid(string sid) => throw new NotSupportedException();
    public string GetSidFromIdentity(IIdentity identity) => throw new NotSupportedException();
    public Login GetUserLogin(long loginId) => throw new NotSupportedException();
    public Group GetGroup(long id) => throw new NotSupportedException();
    public PermissionBase GetPermission(string id) => throw new NotSupportedException();
}

/// <summary>
/// A minimal in-process web host on 127.0.0.1 around Lanlafen.Aldelin.Host.Security: its controllers, AddSecurityServices, Lanlafen.Aldelin.Host.Base's
/// AddCommonServices, an in-memory domain with the security entities, and one ORM session per
/// request impersonating the signed-in user (as the web host's session middlewares do).
/// </summary>
public sealed class SecurityHost : IAsyncDisposable
{
    private readonly IHost host;

    public IServiceProvider Services => host.Services;

    private readonly Uri address;

    public HttpClient CreateClient() => new() { BaseAddress = address };

    private SecurityHost(IHost host)
    {
        this.host = host;
        address = new Uri(host.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First());
    }

    public static async Task<SecurityHost> StartAsync()
    {
        var builder = new HostBuilder().ConfigureWebHost(web => web
            // Kestrel rather than TestServer: the Negotiate scheme needs a real connection.
            .UseKestrel()
            .UseUrls("http://127.0.0.1:0")
            .ConfigureServices(services =>
            {
                services.AddLogging();
                services.AddRouting();
                services.AddControllersWithViews().AddApplicationPart(typeof(SecurityInitializer).Assembly);
                services.AddDorsanexLocalization();
                services.AddSingleton(typeof(ILocalizationService<>), typeof(CoreLocalizer<>));
                services.AddSingleton<ILocalizationService, CommonLocalizer<LocalizationResources>>();
                services.AddSingleton<DORSANEX.Core.Settings.SettingValidationRuleFactory>();
                services.AddDorsanexDataObjects(_ =>
                {
                    var configuration = new DomainConfiguration { UpgradeMode = DomainUpgradeMode.Recreate };
                    configuration.Types.Register(typeof(SecurityInitializer).Assembly);
                    configuration.Types.Register(typeof(TestUser));
                    return configuration;
                });
                services.AddCommonServices();
                services.AddSecurityServices();
                // What the web host (Lanlafen.Aldelin.Host.DORSANEX) registers besides AddSecurityServices.
                services.AddSingleton<Microsoft.Extensions.Logging.ILogger>(x => x.GetRequiredService<Microsoft.Extensions.Logging.ILoggerFactory>().CreateLogger("DORSANEX"));
                services.AddSingleton<DORSANEX.Core.Services.IDateTimeOffsetProvider, DORSANEX.Core.Services.DateTimeOffsetProvider>();
                services.AddSingleton<IPermissionMapper, PermissionMapper>();
                services.AddSingleton<IPermissionService, PermissionService>();
                services.AddSingleton<IUserFactory, TestUserFactory>();
                services.AddTransient<ISecurityDataService, TestSecurityDataService>();
                services.AddSingleton<ITokenPermissionsService, TokenPermissionsService>();
                services.AddScoped<CookieSignInService>();
            })
            .Configure(app =>
            {
                app.UseRouting();
                app.UseAuthentication();
                app.Use(async (context, next) =>
                {
                    using var session = SessionManager.Domain.OpenSession();
                    using (session.Activate())
                    {
                        using var transaction = session.OpenTransaction();
                        var sid = context.GetUserSID();
                        if (!string.IsNullOrEmpty(sid)
                            && context.RequestServices.GetRequiredService<IUserStore>().TryGetUserInfoBySid(sid, out var userInfo, false))
                        {
                            session.Impersonate(userInfo);
                        }

                        await next(context);
                        transaction.Complete();
                    }
                });
                app.UseAuthorization();
                app.UseEndpoints(endpoints =>
                {
                    endpoints.MapControllers();
                    endpoints.MapDefaultControllerRoute();
                });
            }));
        var host = await builder.StartAsync();
        var domainProvider = host.Services.GetRequiredService<DORSANEX.Core.DO.Domain.IDomainProvider>();
        SessionManager.DomainResolver = () => domainProvider.Domain;
        // The web host's domain upgrade brings the system user in; here a plain session does.
        using (var session = SessionManager.Domain.OpenSession())
        {
            session.ExecuteTransactionally(() => host.Services.GetRequiredService<ISecurityService>().EnsureSystemUserExist());
        }
        // As the web host starts: permissions, routes, then the signing key, application id and
        // identity providers.
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() =>
        {
            var securityInitializer = host.Services.GetRequiredService<SecurityInitializer>();
            securityInitializer.EnsureSubjectPermission();
            securityInitializer.RegisterRoutes(host.Services.GetRequiredService<IRouteManager>());
            securityInitializer.Start();
        });
        return new SecurityHost(host);
    }

    /// <summary>Runs work in a session of its own, committed at the end, as the system user.</summary>
    public T Execute<T>(Func<IServiceProvider, T> action)
        => Services.GetRequiredService<ISystemSessionExecutor>().Execute(() => action(Services));

    public async ValueTask DisposeAsync()
    {
        await host.StopAsync();
        host.Dispose();
    }
}
