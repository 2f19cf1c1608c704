/*
 * Turns a configuration DTO into a KpiConfiguration. Indicator items are fetched once for all
 * equipment and reused for every basic value. Each basic value's content, or its name when content
 * is null, becomes either an indicator mapping or an API name with a settings string.
 */
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime;

namespace DORSANEX.Kpi.Services;

public class KpiConfigurationBuilder
{
    private readonly IBasicValuesApi basicValuesApi;

    public KpiConfigurationBuilder(IBasicValuesApi basicValuesApi)
    {
        this.basicValuesApi = basicValuesApi;
    }

    public async Task<KpiConfiguration> BuildFromDtoAsync(DORSANEX.Kpi.Contracts.Configuration config)
    {
        var workCenterIds = config.Equipment.Select(eq => eq.Id).ToArray();
        var indicatorItems = await basicValuesApi.GetWorkCenterIndicatorItemsAsync(workCenterIds);

        return new KpiConfiguration
        {
            Name = config.Name,
            PollingInterval = config.PollingInterval,
            StartingPoint = config.StartPoint,
            RunOnStartup = config.RunOnStartup,
            DelayRule = (DelayRule)config.DelayRule,
            Equipment = workCenterIds,
            BasicValues = config.BasicValues.Select(v => ToBasicValueConfiguration(v, workCenterIds, indicatorItems)).ToArray(),
            DerivedValues = config.DerivedValues.Select(v => new DerivedValueConfiguration(v)).ToArray()
        };
    }

    private BasicValueConfiguration ToBasicValueConfiguration(BasicValueDescription value, long[] workCenterIds, IndicatorItem[] indicatorItems)
    {
        // Name, polling interval and save flag are copied after creation, so both configuration
        // kinds receive them the same way.
        var valueConfig = CreateBasicValueFromContent(indicatorItems, workCenterIds, value.Content ?? value.Name);
        valueConfig.Name = value.Name;
        valueConfig.PollingInterval = value.PollingInterval;
        valueConfig.Save = value.Save;
        return valueConfig;
    }

    private BasicValueConfiguration CreateBasicValueFromContent(IndicatorItem[] indicatorItems, long[] workCenterIds, string content)
    {
        // Any content starting with indicator is treated as an indicator list and parsed strictly.
        if (content.StartsWith("indicator"))
        {
            return new IndicatorValueConfiguration
            {
                IndicatorIdByWorkCenterId = BasicValueIndicatorsProcessor.BuildBasicValueIndicatorsMap(indicatorItems, workCenterIds, content)
            };
        }
        else
        {
            var (apiName, settings) = SplitBasicValueParameters(content);
            return new NamedBasicValueConfiguration
            {
                ApiName = apiName,
                Settings = settings
            };
        }
    }

    /// <summary>
    /// Splits at the first '(' and the last ')'. Counter(a=1) gives Counter and a=1, and f(g(x))
    /// gives f and g(x). Counter(a=1 with no closing bracket gives Counter and a=1. Text without
    /// '(' is returned whole with empty settings.
    /// </summary>
    private static (string functionName, string settings) SplitBasicValueParameters(string content)
    {
        var firstBracket = content.IndexOf('(') + 1;
        if (firstBracket <= 0)
        {
            return (content, string.Empty);
        }

        var lastBracket = content.LastIndexOf(')');
        return (content.Substring(0, firstBracket - 1), lastBracket < 0 ? content.Substring(firstBracket) : content.Substring(firstBracket, lastBracket - firstBracket));
    }
}
