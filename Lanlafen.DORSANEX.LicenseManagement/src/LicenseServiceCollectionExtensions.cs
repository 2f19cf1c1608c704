using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Lanlafen.DORSANEX.LicenseManagement;

public static class LicenseServiceCollectionExtensions
{
    /// <summary>
    /// For a microservice: its licence manager, which also checks that the licence enables the
    /// module, as isEnabled reads it (e.g. x => x.KPI.Enabled == "True").
    /// </summary>
    public static IServiceCollection AddLicense(this IServiceCollection services, string moduleName, Func<License, bool> isEnabled)
    {
        ArgumentNullException.ThrowIfNull(moduleName);
        ArgumentNullException.ThrowIfNull(isEnabled);

        services.AddSingleton<ILicenseValidator>(new ModuleLicenseValidator(moduleName, isEnabled));
        return services.AddLicenseManager();
    }

    /// <summary>
    /// For the host: its licence manager, with the validator of what the host checks.
    /// </summary>
    public static IServiceCollection AddLicense<TValidator>(this IServiceCollection services)
        where TValidator : class, ILicenseValidator
    {
        services.AddSingleton<ILicenseValidator, TValidator>();
        return services.AddLicenseManager();
    }

    /// <summary>
    /// The licence manager reads the program's service folder, which the program registers.
    /// </summary>
    private static IServiceCollection AddLicenseManager(this IServiceCollection services)
    {
        services.TryAddSingleton<ILicenseManager, LicenseManager>();
        return services;
    }
}
