namespace Lanlafen.Aldelin.Host.DORSANEX;

using Lanlafen.DORSANEX.Contracts;
using Base;
using Lanlafen.DORSANEX.EventManager;
using Device = Lanlafen.Aldelin.Host.DORSANEX.Device;

/// <summary>
/// Decides whether an incoming event should be evaluated against a rule. It checks the event's
/// concrete type, its device, and for indicator events its indicator.
/// </summary>
public sealed class RuleSuitabilityChecker : IRuleSuitabilityChecker
{
    private readonly IIndicatorDataService indicatorDataService;
    private readonly ISignalDeviceInfoCache signalDeviceInfoCache;

    public RuleSuitabilityChecker(IIndicatorDataService indicatorDataService, ISignalDeviceInfoCache signalDeviceInfoCache)
    {
        this.indicatorDataService = indicatorDataService;
        this.signalDeviceInfoCache = signalDeviceInfoCache;
    }

    /// <summary>
    /// Checks which the <paramref name="rule"/> is suitable for <paramref name="eventInfo"/>.
    /// </summary>
    public bool IsSuitable(ILighweightEventInfo eventInfo, IRule rule)
    {
        ArgumentNullException.ThrowIfNull(rule);
        ArgumentNullException.ThrowIfNull(eventInfo);

        // Events that are neither server state nor record events never match.
        return eventInfo switch
        {
            IServerStateEventInfo stateEventInfo => this.IsSuitable(stateEventInfo, rule),
            IRecordEventInfo recordEventInfo => this.IsSuitable(recordEventInfo, rule),
            _ => false
        };
    }

    /// <summary>
    /// Checks which the <paramref name="rule"/> is suitable for <paramref name="eventInfo"/>.
    /// </summary>
    private bool IsSuitable(IServerStateEventInfo eventInfo, IRule rule)
    {
        var type = eventInfo.GetType();
        // The comparison is exact, so a rule typed with a base class does not match derived event
        // infos.
        if (type != rule.Type)
        {
            return false;
        }

        // all event infos other then SharedEventInfo have additional properties specific for concrete info
        // so if we encounter SharedEventInfo then rule StateName must match info StateName
        // handle this special (and at the moment "hot") case
        if (type == typeof(SharedEventInfo) && rule.Name != eventInfo.StateName)
        {
            return false;
        }

        // A null collection is allowed: the default channel then counts as 0, and every device
        // name resolves to "Undefined".
        var signalDeviceInfoCollection = this.signalDeviceInfoCache.GetValueOrDefault(eventInfo.DriverIdentifier);

        // generalized check for all device types
        if (string.IsNullOrEmpty(rule.DeviceName) || rule.DeviceName == "All" ||
            (eventInfo.Class == DriverDeviceClass.Machine && rule.DeviceName == "Default" &&
             GetDefaultChannel(signalDeviceInfoCollection) == eventInfo.Number))
        {
            return true;
        }

        try
        {
            // Any failure during name lookup is treated as no match rather than propagated.
            return GetDeviceName(signalDeviceInfoCollection, eventInfo.Class, eventInfo.Number) == rule.DeviceName;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Checks which the <paramref name="rule"/> is suitable for <paramref name="eventInfo"/>.
    /// </summary>
    private bool IsSuitable(IRecordEventInfo eventInfo, IRule rule)
    {
        var type = eventInfo.GetType();
        if (type != rule.Type)
        {
            return false;
        }

        var signalDeviceInfoCollection = this.signalDeviceInfoCache.GetValueOrDefault(eventInfo.DriverIdentifier);

        // generalized check for all device types
        return (string.IsNullOrEmpty(rule.DeviceName) || rule.DeviceName == "All") &&
               CheckTypeSpecificEventInfo(eventInfo, rule, signalDeviceInfoCollection);
    }

    /// <summary>
    /// Checks which the <paramref name="rule"/> is suitable for <paramref name="eventInfo"/>.
    /// </summary>
    private bool CheckTypeSpecificEventInfo(IRecordEventInfo eventInfo, IRule rule, SignalDeviceInfoCollection signalDeviceInfoCollection)
    {
        return eventInfo switch
        {
            MachineStateEventModel machineStateRecord =>
                // skip TurnOn events to prevent duplicates, because they always go after TurnOff
                !machineStateRecord.EventEndTime.HasValue,
            IIndicatorEventInfo indicatorEventInfo => this.CheckIndicatorEventInfo(indicatorEventInfo, rule, signalDeviceInfoCollection),
            _ => true,
        };
    }

    /// <summary>
    /// Checks which the <paramref name="rule"/> is suitable for <paramref name="indicatorEventInfo"/>.
    /// </summary>
    private bool CheckIndicatorEventInfo(IIndicatorEventInfo indicatorEventInfo, IRule rule, SignalDeviceInfoCollection signalDeviceInfoCollection)
    {
        var indicatorId = indicatorEventInfo.IndicatorId;
        // Indicator events without an indicator id never match, even for "All" rules.
        if (!indicatorId.HasValue)
        {
            return false;
        }

        // generalized check for all device types
        if (string.IsNullOrEmpty(rule.IndicatorName) || rule.IndicatorName == "All")
        {
            return true;
        }

        try
        {
            // The indicator name is looked up through the service for each event. If no indicator
            // has this id, the result is null and no match occurs unless the rule's name is also
            // null.
            return GetIndicatorName(signalDeviceInfoCollection, indicatorId) == rule.IndicatorName;
        }
        catch
        {
            return false;
        }
    }

    private static int GetDefaultChannel(SignalDeviceInfoCollection? signalDeviceInfoCollection)
    {
        return signalDeviceInfoCollection?.DefaultChannel ?? 0;
    }

    private static string GetDeviceName(SignalDeviceInfoCollection? signalDeviceInfoCollection, DriverDeviceClass deviceClass, int number)
    {
        if (signalDeviceInfoCollection == null || !signalDeviceInfoCollection.ItemByClass.TryGetValue(deviceClass, out var deviceInfo))
        {
            return "Undefined";
        }

        return deviceInfo.NameByNumbers.TryGetValue(number, out var deviceName) ? deviceName : "Undefined";
    }

    private string GetIndicatorName(SignalDeviceInfoCollection? signalDeviceInfoCollection, long? indicatorId)
    {
        if (!indicatorId.HasValue || signalDeviceInfoCollection == null)
        {
            return null;
        }

        var workCenterId = signalDeviceInfoCollection.WorkCenterId;
        return this.indicatorDataService.GetIndicatorItems(workCenterId, false)
            .Where(indicator => indicator.Id == indicatorId)
            .Select(indicator => indicator.Name)
            .FirstOrDefault();
    }
}
