/*
 * Binds the shared LocalizationResources strings into localizers. The generic form also adds a
 * type-specific string localizer next to the shared one.
 */
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class Localizer : CommonLocalizer<LocalizationResources>
{
    public Localizer(IStringLocalizer<LocalizationResources> commonLocalizer)
        : base(commonLocalizer)
    {
    }
}

public sealed class Localizer<T>(IStringLocalizer<T> localizer, IStringLocalizer<LocalizationResources> commonLocalizer) : Localizer<T, LocalizationResources>(localizer, commonLocalizer);
