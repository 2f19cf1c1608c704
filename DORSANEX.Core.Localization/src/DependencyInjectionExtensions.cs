/*
 * Registers one JSON-backed localizer factory and maps every IStringLocalizer<T> to
 * StringLocalizer<T>, so all injected localizers read the same i18n files.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;

namespace DORSANEX.Core.Localization;

public static class DependencyInjectionExtensions
{
    public static IServiceCollection AddDorsanexLocalization(this IServiceCollection services) => services
        .AddSingleton<IStringLocalizerFactory, JsonStringLocalizerFactory>()
        .AddTransient(typeof(IStringLocalizer<>), typeof(StringLocalizer<>));
}
