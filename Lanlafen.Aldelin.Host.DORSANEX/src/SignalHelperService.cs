/*
 * Supplies lookup data for signal rules: device names reachable from a signal's equipment,
 * indicator names for work centers, message templates, and conversion of a rule's stored text into
 * the type of the event property it targets. A provider type plus a name picks an event info type,
 * either by server state name or by record type, and the same switch recurs in GetPropertyInfo,
 * GetRuleType and the private ConvertValue. GetDeviceNames chains GetWorkCenters,
 * GetCorrespondingDriverDeviceClass and GetSignalDeviceInfo to gather names for the driver class a
 * signal's state or record maps to. Only the indicator lookup uses instance state; the other
 * members are static and read through Query.
 */
using System;
using AutoMapper;
using Lanlafen.Reflection;
using Lanlafen.Core;
using System.Collections.Generic;
using System.Globalization;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using System.Reflection;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class SignalHelperService: ISignalHelperService
  {
    /// <summary>
    /// Set once by the constructor and read only by GetIndicatorNames.
    /// </summary>
    private readonly IIndicatorDataService indicatorDataService;
    /// <summary>
    /// Flattens the equipment's device tree into a collection keyed by equipment id and main
    /// channel, adding the root, then each child, then each child's children.
    /// </summary>
    public static SignalDeviceInfoCollection GetSignalDeviceInfo(Equipment equipment)
    {
      var signalDeviceInfoCollection = new SignalDeviceInfoCollection(equipment.Id, equipment.MainChannel);
      signalDeviceInfoCollection.Add(equipment.RootDevice);
      // Only two levels below the root are walked, so deeper descendants never reach the
      // collection.
      if (equipment.RootDevice != null)
        foreach (var idleDevice in equipment.RootDevice.Children)
        {
          signalDeviceInfoCollection.Add(idleDevice);
          foreach (var controller in idleDevice.Children)
          {
            signalDeviceInfoCollection.Add(controller);
          }
        }

      return signalDeviceInfoCollection;
    }

    /// <summary>
    /// Always includes "All", adds "Default" only for the Controller class, and returns the
    /// distinct names sorted by the default string comparer.
    /// </summary>
    public string[] GetDeviceNames(SignalProviderType providerType, string name, long signalId)
    {
      var driverDeviceClass = GetCorrespondingDriverDeviceClass(providerType, name);
      var workCenters = GetWorkCenters(signalId);
      var deviceNames =
        new HashSet<string>()
        {
          "All",
        };
      if (driverDeviceClass == DriverDeviceClass.Controller)
        deviceNames.Add("Default");
      foreach (var workCenter in workCenters)
      {
        // Equipment without a driver identifier is skipped before its device tree is read.
        if (workCenter.DriverIdentifier == Guid.Empty)
          continue;
        var signalDeviceInfo = GetSignalDeviceInfo(workCenter);
        if (signalDeviceInfo == null)
          continue;


        // The Device class acts as a catch-all and merges names of every class; any other class
        // takes only its own entry, e.g. "Spindle load" maps to Spindle, so only spindle names are
        // added and work centers without a Spindle entry add nothing.
        if (driverDeviceClass == DriverDeviceClass.Device)
          signalDeviceInfo.ItemByClass.ForEach(ci => ci.Value.NameByNumbers.Values.ForEach(a => deviceNames.Add(a)));
        else if (signalDeviceInfo.ItemByClass.TryGetValue(driverDeviceClass, out var deviceInfo))
            deviceInfo.NameByNumbers.Values.ForEach(f => deviceNames.Add(f));
      }
      return deviceNames.OrderBy(deviceName => deviceName).ToArray();
    }

    public string[] GetIndicatorNames(long[] workCenterIds)
    {
      // Indicator items of every id are flattened, then Distinct keeps each name once in
      // first-seen order; an empty id array yields an empty result.
      var indicatorNames = workCenterIds.SelectMany(workCenterId => {
        var result = indicatorDataService.GetIndicatorItems(workCenterId, false);
        return result;
      })
      .Select(indicator => indicator.Name)
      .Distinct()
      .ToArray();
      return indicatorNames;
    }

    public IdNameModel[] GetMessageTemplates()
    {
      // Every template is projected to an id and name pair, with no filter or ordering.
      return Query.All<MessageTemplate>().Select(messageTemplate => new IdNameModel
                                               {
                                                 Id = messageTemplate.Id,
                                                 Name = messageTemplate.Name
                                               }).ToArray();
    }

    /// <summary>
    /// The rule's runtime subclass selects the provider type and the name, and any other subclass
    /// throws NotSupportedException before conversion starts.
    /// </summary>
    internal static object ConvertValue(RuleEntityBase rule)
    {
      var providerType = SignalProviderType.ByServerStateName;
      string name = null;
      switch (rule)
      {
        case RuleEntityByServerStateName ruleByServerStateName:
          providerType = SignalProviderType.ByServerStateName;
          name = ruleByServerStateName.ServerStateName;
          break;

        case RuleEntityByRecordType ruleByRecordType:
          providerType = SignalProviderType.ByRecordType;
          name = ruleByRecordType.RecordType;
          break;

        default:
          throw new NotSupportedException($"Rule type {rule.GetType().Name} is not supported.");
      }

      return ConvertValue(providerType, name, rule.PropertyName, rule.StringValue);
    }

    /// <summary>
    /// For server state names the property name is first remapped by the helper; an unresolved type
    /// throws ArgumentException, while a missing property just yields null from GetProperty.
    /// </summary>
    internal static PropertyInfo GetPropertyInfo(SignalProviderType providerType, string name, string propertyName)
    {
      Type eventInfoType;
      switch (providerType)
      {
        case SignalProviderType.ByServerStateName:
          eventInfoType = EventInfoTypeHelper.GetEventInfoType(name);
          propertyName = EventInfoTypeHelper.GetEventInfoTypePropertyName(name, propertyName);
          break;

        case SignalProviderType.ByRecordType:
          eventInfoType = EventInfoRecordTypeHelper.GetEventInfoRecordType(name);
          break;

        default:
          throw new NotSupportedException();
      }

      if (eventInfoType == null)
        throw new ArgumentException($"Rule has ({name}) is unknown type.");
      return eventInfoType.GetProperty(propertyName);
    }

    /// <summary>
    /// Unites equipment linked straight to the signal with equipment of its departments; the set
    /// stores equipment listed both ways once, by Equipment's equality.
    /// </summary>
    private static HashSet<Equipment> GetWorkCenters(long signalId)
    {
      var signal = Query.Single<SignalEntity>(signalId);
      var workCenters = new HashSet<Equipment>();
      foreach (var equipment in signal.Equipment)
      {
        workCenters.Add(equipment);
      }
      foreach (var department in signal.Departments)
      {
        foreach (var equipments in department.Equipments)
        {
          workCenters.Add(equipments);
        }
      }
      return workCenters;
    }

    private static DriverDeviceClass GetCorrespondingDriverDeviceClass(SignalProviderType providerType, string name)
    {
      // Provider types outside both cases keep Device, the catch-all class in GetDeviceNames.
      var driverDeviceClass = DriverDeviceClass.Device;
      switch (providerType)
      {
        case SignalProviderType.ByServerStateName:
          driverDeviceClass = GetCorrespondingDriverDeviceClass(name);
          break;

        case SignalProviderType.ByRecordType:
          // When the record type name does not resolve, the null type reaches the Type overload,
          // which throws ArgumentNullException.
          driverDeviceClass = GetCorrespondingDriverDeviceClass(EventInfoRecordTypeHelper.GetEventInfoRecordType(name));
          break;
      }

      return driverDeviceClass;
    }

    /// <summary>
    /// Names must match exactly and case-sensitively; any other name falls back to Device.
    /// </summary>
    private static DriverDeviceClass GetCorrespondingDriverDeviceClass(string serverStateName)
    {
      DriverDeviceClass driverDeviceClass;
      switch (serverStateName)
      {
        case "Axis load":
          driverDeviceClass = DriverDeviceClass.Axis;
          break;

        case "Actual feed rate(F)":
        case "Feedrate override":
        case "Machine mode":
        case "Machine state":
        case "Machine statistics":
        case "NC program":
        case "NC sub program":
        case "Rapid traverse override":
          driverDeviceClass = DriverDeviceClass.Controller;
          break;

        case "Spindle load":
        case "Spindle speed":
        case "Spindle override":
          driverDeviceClass = DriverDeviceClass.Spindle;
          break;
        default:
          driverDeviceClass = DriverDeviceClass.Device;
          break;
      }
      return driverDeviceClass;
    }

    private static DriverDeviceClass GetCorrespondingDriverDeviceClass(Type recordType)
    {
      recordType = recordType
                     ?? throw new ArgumentNullException(nameof(recordType));
      // IsSubclassOf is false for the base type itself, so EventLogBaseAbstractModel maps to Alarm
      // and only its derived types map to Controller.
      if (recordType.IsSubclassOf(typeof(EventLogBaseAbstractModel)))
        return DriverDeviceClass.Controller;
      else
        return DriverDeviceClass.Alarm;
    }

    #region Helpers

    /// <summary>
    /// Resolves the type like ConvertValue but never throws; an unknown provider or name gives
    /// null.
    /// </summary>
    public static Type GetRuleType(SignalProviderType providerType, string name)
    {
      Type type = null;
      switch (providerType)
      {
        case SignalProviderType.ByServerStateName:
          type = EventInfoTypeHelper.GetEventInfoType(name);
          break;

        case SignalProviderType.ByRecordType:
          type = EventInfoRecordTypeHelper.GetEventInfoRecordType(name);
          break;
      }
      return type;
    }

    /// <summary>
    /// Resolves the event info type, finds the property, and parses the text into that property's
    /// type; an unresolved type throws, and a missing property returns the original string
    /// unchanged.
    /// </summary>
    private static object ConvertValue(SignalProviderType providerType, string name, string propertyName, string stringValue)
    {
      Type type = null;
      object value = stringValue;
      switch (providerType)
      {
        case SignalProviderType.ByServerStateName:
          type = EventInfoTypeHelper.GetEventInfoType(name);
          propertyName = EventInfoTypeHelper.GetEventInfoTypePropertyName(name, propertyName);
          break;

        case SignalProviderType.ByRecordType:
          type = EventInfoRecordTypeHelper.GetEventInfoRecordType(name);
          break;
      }

      if (type == null)
        throw new InvalidOperationException("Wrong type!");

      PropertyInfo propertyInfo = type.GetProperty(propertyName);
      if (propertyInfo != null)
      {
        Type propertyType = propertyInfo.PropertyType;
        // Nullable types are unwrapped so the checks below test the inner type, e.g. an int?
        // property with "42" reaches the final branch and returns a boxed int 42.
        if (propertyType.IsGenericType
            && TypeHelper.IsNullable(propertyType))
        {
          propertyType = Nullable.GetUnderlyingType(propertyType)
                         ?? throw new InvalidOperationException("Property type is null.");
        }

        if (propertyType.IsEnum)
        {
          // Accepts member names or numeric text, case-sensitively, and throws for anything else.
          value = Enum.Parse(propertyType, stringValue);
        }
        else if (propertyType == typeof(bool))
        {
          value = bool.Parse(stringValue);
        }
        else if (propertyType == typeof(TimeSpan))
        {
          value = TimeSpan.Parse(stringValue);
        }
        else if (propertyType == typeof(DateTime))
        {
          // DateTime, DateTimeOffset and TimeSpan parsing all follow the current culture.
          value = DateTime.Parse(stringValue);
        }
        else if (propertyType == typeof(DateTimeOffset))
        {
          value = DateTimeOffset.Parse(stringValue);
        }
        else if (propertyType.IsClass)
        {
          // Any reference type, string included, keeps the text, with null turned into an empty
          // string; this check comes before the numeric ones.
          value = string.IsNullOrEmpty(stringValue) ? string.Empty : stringValue;
        }
        else if (propertyType == typeof(double) || propertyType == typeof(float))
        {
          // Double and float values have every '.' replaced by the current culture's decimal
          // separator before conversion, so "2.5" reads as 2.5 under a comma culture as well,
          // while the other branches parse the text unchanged.
          value = Convert.ChangeType(stringValue.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), propertyType);
        }
        else
        {
          // Remaining types such as int or decimal go through Convert.ChangeType under the current
          // culture, without the '.' replacement.
          value = Convert.ChangeType(stringValue, propertyType);
        }
        return value;
      }
      return value;
    }

    #endregion

    /// <summary>
    /// The service is unusable for indicator lookups unless a data service is supplied here.
    /// </summary>
    public SignalHelperService(IIndicatorDataService indicatorDataService)
    {
      this.indicatorDataService = indicatorDataService;
    }
  }
}
