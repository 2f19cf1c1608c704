/*
 * Decides whether an event fires a signalling rule. Filters run in a fixed order: the exact event
 * type, then the state name for shared events, then the device, and finally a check that depends
 * on the event's kind. Device and indicator names are resolved through the signal device
 * collection, and indicator names also through the injected indicator data service. Any failure in
 * a lookup yields false rather than an exception.
 */
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX.Model.Signals;

/// <summary>
/// Класс проверки соответствия правила сигнализации.
/// </summary>
public sealed class RuleSuitabilityChecker
{
    /// <summary>
    /// Used only by GetIndicatorName, so only when a rule names a specific indicator.
    /// </summary>
    private readonly IIndicatorDataService indicatorDataService;

    /// <summary>
    /// Проверка соответствия правила сигнализации.
    /// </summary>
    /// <param name="eventInfo">Событие.</param>
    /// <param name="rule">Правило.</param>
    /// <param name="signalDeviceInfoCollection">Коллекция информации о устройствах.</param>
    /// <returns>True, если факт соответствует правилу, иначе - false.</returns>
    public bool IsSuitable(ILighweightEventInfo eventInfo, Rule rule, SignalDeviceInfoCollection signalDeviceInfoCollection)
    {
        ArgumentNullException.ThrowIfNull(rule, nameof(rule));
        ArgumentNullException.ThrowIfNull(eventInfo, nameof(eventInfo));

        // The runtime type is compared exactly, so an instance of a derived event class does not
        // match a rule whose Type is its base class.
        var eventInfoType = eventInfo.GetType();
        if (eventInfoType != rule.Type)
        {
            return false;
        }

        //можем проверять только именованные события
        if (eventInfoType == typeof(SharedEventInfo) && rule.Name != eventInfo.StateName)
        {
            return false;
        }

        // An empty name or "All" skips every device check.
        if (string.IsNullOrEmpty(rule.DeviceName) || rule.DeviceName == "All")
        {
            //Без конкрентного устройства или явно All. Не проверяем устройство
            return CheckTypeSpecificEventInfo(eventInfo, rule, signalDeviceInfoCollection);
        }

        var defaultchannel = GetDefaultChannel(signalDeviceInfoCollection);
        // Example: with DefaultChannel 2, a ChannelGroup event with Number 2 matches a "Default"
        // rule here. With Number 3, or with a null collection (which gives channel 0), it falls
        // through to the name lookup below.
        if (eventInfo.Class == DriverDeviceClass.ChannelGroup && rule.DeviceName == "Default" && defaultchannel == eventInfo.Number)
        {
            //специализированный случай когда устройство задействовано условием Default
            return CheckTypeSpecificEventInfo(eventInfo, rule, signalDeviceInfoCollection);
        }

        // The indexers in GetDeviceName throw if the class or number is not in the collection.
        // That case ends in false.
        try
        {
            if (GetDeviceName(signalDeviceInfoCollection, eventInfo.Class, eventInfo.Number) == rule.DeviceName)
            {
                return CheckTypeSpecificEventInfo(eventInfo, rule, signalDeviceInfoCollection);
            }
        }
        catch
        {
            //устройства переконфигурировались системой, пока обрабатывалось событие
            return false;
        }
        return false;
    }

    private bool CheckTypeSpecificEventInfo(ILighweightEventInfo eventInfo, Rule rule, SignalDeviceInfoCollection signalDeviceInfoCollection)
    {
        // This test comes before the indicator test, so an event that is both kinds gets only the
        // machine-state check.
        if (eventInfo is MachineStateEventModel machineStateEventModel)
        {
            return CheckMachineStateEventModel(machineStateEventModel);
        }

        if (eventInfo is IIndicatorEventInfo indicatorEventInfo)
        {
            return CheckIndicatorEventInfo(indicatorEventInfo, rule, signalDeviceInfoCollection);
        }

        return true;
    }

    private bool CheckMachineStateEventModel(MachineStateEventModel machineStateEventModel)
    {
        // A machine-state event matches only while it is still open, meaning no end time has been
        // set.
        return !machineStateEventModel.EventEndTime.HasValue;
    }

    private bool CheckIndicatorEventInfo(IIndicatorEventInfo indicatorEventInfo, Rule rule, SignalDeviceInfoCollection signalDeviceInfoCollection)
    {
        var indicatorId = indicatorEventInfo.IndicatorId;
        if (!indicatorId.HasValue)
        {
            return false;
        }

        // A rule with no indicator name, or with "All", accepts any event that has an indicator
        // id.
        if (string.IsNullOrEmpty(rule.IndicatorName) || rule.IndicatorName == "All")
        {
            return true;
        }

        try
        {
            if (GetIndicatorName(signalDeviceInfoCollection, indicatorId) == rule.IndicatorName)
            {
                return true;
            }
        }
        catch
        {
            return false;
        }

        return false;
    }

    private static int GetDefaultChannel(SignalDeviceInfoCollection signalDeviceInfoCollection)
    {
        return signalDeviceInfoCollection?.DefaultChannel ?? 0;
    }

    private static string GetDeviceName(SignalDeviceInfoCollection signalDeviceInfoCollection, DriverDeviceClass deviceClass, int number)
    {
        // A null collection gives "Undefined", which matches only a rule that uses that device
        // name.
        return signalDeviceInfoCollection?.ItemByClass[deviceClass].NameByNumbers[number] ?? "Undefined";
    }

    private string GetIndicatorName(SignalDeviceInfoCollection signalDeviceInfoCollection, long? indicatorId)
    {
        if (!indicatorId.HasValue || signalDeviceInfoCollection == null)
        {
            return null;
        }
        var workCenterId = signalDeviceInfoCollection.WorkCenterId;
        // Returns null when no indicator of the work center has this id. A null name never equals
        // the rule's non-empty IndicatorName.
        return indicatorDataService.GetIndicatorItems(workCenterId, false).Where(indicator => indicator.Id == indicatorId).Select(indicator => indicator.Name).FirstOrDefault();
    }

    /// <summary>
    /// Конструктор класса проверки соответствия правила сигнализации.
    /// </summary>
    public RuleSuitabilityChecker(IIndicatorDataService indicatorDataService)
    {
        this.indicatorDataService = indicatorDataService;
    }
}
