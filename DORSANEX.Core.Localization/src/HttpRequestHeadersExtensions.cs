/*
 * Replaces any Accept-Language values on an outgoing request with the single tag of the current
 * scope's culture, e.g. ru-RU.
 */
using System.Net.Http.Headers;

namespace DORSANEX.Core.Localization;

public static class HttpRequestHeadersExtensions
{
    public static void SetLocalizationHeader(this HttpRequestHeaders headers)
    {
        ArgumentNullException.ThrowIfNull(headers);

        headers.AcceptLanguage.Clear();
        headers.AcceptLanguage.Add(new StringWithQualityHeaderValue(LocalizationManager.CurrentCulture.IetfLanguageTag));
    }
}
