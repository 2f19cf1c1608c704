/*
 * Translates with T's own localizer first, using the inherited per-culture cache and
 * default-culture retry. Only then does it defer to the common localizer or return the key.
 * TryTranslate is inherited and consults only the common localizer.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Localization;

namespace DORSANEX.Core.Localization;

public class Localizer<T, V>(IStringLocalizer<T> localizer, IStringLocalizer<V> commonLocalizer): CommonLocalizer<V>(commonLocalizer), ILocalizationService<T>
{
    private readonly IStringLocalizer<T> localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));

    public override string Translate(string key) => InnerTryGet(key, localizer, out var result) ? result : base.Translate(key);

    public override string Translate(string key, params object[] parameters) => InnerTryGet(key, localizer, out var result) ? string.Format(result, parameters) : base.Translate(key, parameters);
}
