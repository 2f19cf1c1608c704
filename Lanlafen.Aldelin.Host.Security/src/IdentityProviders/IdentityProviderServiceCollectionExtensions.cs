/*
 * Registers the identity provider services. The settings cache is a single shared instance, so
 * updates made through the transient IdentityProviderService reach every request; the supplier is
 * per request scope.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.Security.IdentityProviders;

public static class IdentityProviderServiceCollectionExtensions
{
    public static IServiceCollection AddIdentityProviders(this IServiceCollection services) =>
        services
            .AddScoped<HttpContextIdentityProviderSupplier>()
            .AddSingleton<MicrosoftIdentitySettingsCache>()
            .AddTransient<IdentityProviderService>()
            .AddTransient<IdentityProviderTokenHandler>()
            .AddTransient<SecuritySigningKeyProvider>()
            .AddTransient<IApplicationUidProvider, ApplicationUidProvider>();
}
