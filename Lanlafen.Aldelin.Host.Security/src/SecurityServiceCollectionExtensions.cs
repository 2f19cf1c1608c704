/*
 * Registers the security module with dependency injection: authentication schemes, shared identity
 * provider support, user and security services, session executors, and the login and password
 * validators. Lifetimes matter here. Stores and services that keep state are singletons. Session
 * executors and validators are transient, so each resolution gets a fresh instance.
 */
using Microsoft.Extensions.DependencyInjection;
using DORSANEX.Core.Security;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security.Authentication;
using Lanlafen.Aldelin.Host.Security.IdentityProviders;

namespace Lanlafen.Aldelin.Host.Security;

public static class SecurityServiceCollectionExtensions
{
    public static void AddSecurityServices(this IServiceCollection services)
    {
        services.AddTransient<SecurityInitializer>();
            
        services.AddSingleton<IRouteManager, RouteManager>();

        // Authentication
        services.AddAuthentication("DefaultAuthScheme")
            .AddDefault()
            .AddBasic()
            .AddMicroservice()
            .AddIdentityProvider()
            .AddTemporaryToken()
            .AddCookie()
            .AddNegotiate()
            .AddMicrosoftSso();

        // Shared identity provider functionality
        services.AddIdentityProviders();

        // Users
        services.AddTransient<ICurrentUserProvider, SessionUserProvider>();
        // As a singleton, one group list is shared for the whole application lifetime.
        services.AddSingleton<ISecurityWrapper, SecurityInitializerWrapper>();
        // As a singleton, the UserStore cache of user info by SID is shared across all requests.
        services.AddSingleton<IUserStore, UserStore>();
        
        // The concrete type and the interface are separate registrations, and each gets its own
        // singleton instance.
        services.AddSingleton<SecurityService>();
        services.AddSingleton<ISecurityService, SecurityService>();
        services.AddSingleton<ISecurityPermissionService, SecurityPermissionService>();
        services.AddSingleton<ISecurityManagmentService, SecurityManagmentService>();
        services.AddSingleton<ISecuritySignInService, SecuritySignInService>();

        // Session executors
        services.AddTransient<ISystemSessionExecutor, SystemSessionExecutor>();
        services.AddTransient<IUpdateSessionExecutor, UpdateSessionExecutor>();
        services.AddTransient<ICommonSessionExecutor, CommonSessionExecutor>();
        services.AddTransient<IAfterTransactionExecutor, AfterTransactionExecutor>();

        services.AddTransient<ILoginValidator, LoginValidator>();
        // PasswordValidator is registered here only under IStringPasswordValidator, not under its
        // IPasswordValidator<string> role.
        services.AddTransient<IStringPasswordValidator, PasswordValidator>();
        services.AddSingleton<IApplicationLoginService, ApplicationLoginService>();
    }
}
