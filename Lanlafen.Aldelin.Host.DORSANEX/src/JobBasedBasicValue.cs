/*
 * Base for job-driven KPI sources with a "jobType" setting. The setting is offered as a lookup
 * with keys 0 (production) and 1 (maintenance) and read back from JSON as an int. Subclasses
 * implement the settings-aware GetValue.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Localization;
using Newtonsoft.Json.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class JobBasedBasicValue : KpiBasicValueSource, IKpiConfigurableBasicValueSource
{
    /// <summary>
    /// Member order matters: Production is 0 and Maintenance is 1, matching the lookup keys below.
    /// </summary>
    protected enum JobType { Production, Maintenance };

    private readonly ILocalizationService<LocalizationResources> localizer;

    public abstract Interval<double>[] GetValue(SourceProviderSettings settings, long equipment, DateTimeOffset start, DateTimeOffset end);
    public string GetSettingsMetadata() {
        return (string)new SettingMetadataBuilder()
            .AddLookup<int, string>("jobType", localizer.Translate("jobType"), [
                (0, localizer.Translate("production")), 
                (1, localizer.Translate("maintenance"))
            ])
        ;
    }

    public SourceProviderSettings ParseSettings(JObject value) {
        // Throws if "jobType" is missing or not an integer.
        return SourceProviderSettings.Create(() => (int)value["jobType"]);
    }

    protected JobBasedBasicValue(ILocalizationService<LocalizationResources> localizer, string name) : base(name)
    {
        this.localizer = localizer;
    }
}
