/*
 * Localizer that falls back to strings keyed under LocalizationResources when T's own localizer
 * lacks a key.
 */
using Microsoft.Extensions.Localization;

namespace DORSANEX.Core.Localization;

public sealed class CoreLocalizer<T>(IStringLocalizer<T> localizer, IStringLocalizer<LocalizationResources> commonLocalizer): Localizer<T, LocalizationResources>(localizer, commonLocalizer);
