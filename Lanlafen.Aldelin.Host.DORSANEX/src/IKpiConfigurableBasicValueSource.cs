/*
 * KPI source with settings: it publishes settings metadata, parses settings from a JSON object and
 * computes values with parsed settings.
 */
using Newtonsoft.Json.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IKpiConfigurableBasicValueSource : IKpiBasicValueSource
{
    string GetSettingsMetadata();

    Interval<double>[] GetValue(
        SourceProviderSettings settings,
        long equipment,
        DateTimeOffset start,
        DateTimeOffset end);

    SourceProviderSettings ParseSettings(JObject value);
}
