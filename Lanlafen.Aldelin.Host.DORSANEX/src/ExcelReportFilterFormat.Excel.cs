/*
 * Turns a report's JSON filter text into one filter object per filter type, and builds that JSON
 * from report settings by filling in defaults and copying keys. EncodeFilters parses the settings
 * and adds each missing default. It then copies a few optional settings through
 * ReadTemplateSetting and adds the keys the filters read, such as equipments, dateFrom and
 * dateUntil. DeserializeReportFilters reads one JSON text against each type, using local time-zone
 * handling.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using Lanlafen.Aldelin.Host.DORSANEX.Services.ExcelReports;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class ExcelReportFilterFormat
  {
    public static List<EventLogBaseFilter> DeserializeReportFilters(string jsonFilter, IEnumerable<Type> filterTypes)
    {
      // The error handler marks every error as handled, so a bad member is skipped and reading
      // goes on instead of throwing.
      var settings = new JsonSerializerSettings
      {
        DateTimeZoneHandling = DateTimeZoneHandling.Local,
        Error = (se, ev) =>
        {
          ev.ErrorContext.Handled = true;
        }
      };
      // Json.NET uses the first converter in this list whose CanConvert accepts a type, so the
      // order matters where types overlap.
      settings.Converters.Add(new IgnorePropertyConverter<StateTypeEventFilter>("buildPrevPeriodData"));
      settings.Converters.Add(new DateTimeOffsetJsonConverter());
      settings.Converters.Add(new IgnoreDeserializationExceptionConverter(typeof(EventLogBaseFilter)));
      var serializer = JsonSerializer.CreateDefault(settings);

      // Each type gets its own StringReader and JsonTextReader because a reader is forward-only,
      // and the results keep the order of filterTypes.
      return filterTypes.Select(filterType =>
      {
        using var sr = new StringReader(jsonFilter);
        using var jsonReader = new JsonTextReader(sr);
        // The cast throws InvalidCastException if a type does not deserialize to an
        // EventLogBaseFilter.
        return (EventLogBaseFilter)serializer.Deserialize(jsonReader,filterType);
      })
      .ToList();
    }

    public static string EncodeFilters(long equipmentId, List<long> equipmentsList, List<long> indicatorsList, DateTimeOffset startDate, DateTimeOffset endDate, string settingsString)
    {
      var templateSettings = JObject.Parse(settingsString);
      // A missing "indicators" key gives an empty list. A non-empty list in the settings replaces
      // the indicatorsList argument, and an empty one leaves it in place.
      var indicatorsFromSettings = templateSettings["indicators"]?.ToObject<List<long>>() ?? new List<long>();

      if (indicatorsFromSettings.Any())
        indicatorsList = indicatorsFromSettings;

      var defaultSettings = new[] {
          new {
              SettingName = "equipmentId",
              DefaultValue = (object)equipmentId
          },
          new {
              SettingName = "itemIds",
              DefaultValue = (object)equipmentsList
          },
          new {
              SettingName = "channel",
              DefaultValue = (object)null
          },
          new {
              SettingName = "dateTimeOffsetFrom",
              DefaultValue = (object)startDate
          },
          new {
              SettingName = "dateTimeOffsetUntil",
              DefaultValue = (object)endDate
          },
          new {
              SettingName = "departments",
              DefaultValue = (object)new List<long>()
          },
          new {
              SettingName = "downtimeStatuses",
              DefaultValue = (object)new List<DowntimeStatus>()
          },
          new {
              SettingName = "downtimeStopClasses",
              DefaultValue = (object)new List<DowntimeStopClass>()
          },
          new {
              SettingName = "downtimeTypes",
              DefaultValue = (object)new List<DowntimeCategory>()
          },
          new {
              SettingName = "minDuration",
              DefaultValue = (object)null
          },
          new {
              SettingName = "gridOptions",
              DefaultValue = (object)new global::DORSANEX.Core.Grid.GridRequestOptions()
          },
          new {
              SettingName = "processingPrograms",
              DefaultValue = (object)Array.Empty<long>()
          },
          new {
              SettingName = "indicators",
              DefaultValue = (object)indicatorsList
          },
          new {
              SettingName = "utilizationStateTypes",
              DefaultValue = (object)new List<ExtendedMachineStateType>()
          },
          new {
              SettingName = "stateTypes",
              DefaultValue = (object)new List<MachineStateType>()
          }
      };

      foreach (var setting in defaultSettings)
      {
        // A default fills only a missing key or a JSON null. Present values, empty arrays
        // included, are kept, and a null default writes a JSON null.
        if (!templateSettings.ContainsKey(setting.SettingName) || templateSettings[setting.SettingName].Type == JTokenType.Null)
        {
          templateSettings[setting.SettingName] = setting.DefaultValue != null ? (JToken)JToken.FromObject(setting.DefaultValue) : JValue.CreateNull();
        }
      }

      // Each copy runs only when the key exists. detailPeriod is copied to detailPeriodType and
      // also stays where it is.
      ReadTemplateSetting(templateSettings, "detailPeriod", x => templateSettings["detailPeriodType"] = x);
      ReadTemplateSetting(templateSettings, "shifts", x => templateSettings["shifts"] = x ?? JToken.FromObject(new {FilterValues = Array.Empty<long>(), IsAllUnassigned = false}));
      ReadTemplateSetting(templateSettings, "includeAllStates", x => templateSettings["includeAllStates"] = x ?? false);
      ReadTemplateSetting(templateSettings, "groupByDowntimeType", x => templateSettings["groupByDowntimeType"] = x ?? false);      
      // Anything other than a JSON array, a JSON null included, is replaced by an empty array.
      ReadTemplateSetting(templateSettings, "equipmentStateTypes", x => templateSettings["equipmentStateTypes"] = ren(x));      
      ReadTemplateSetting(templateSettings, "showJobTypes", x => templateSettings["showJobTypes"] = ren(x));
      ReadTemplateSetting(templateSettings, "selectedTypes", x => templateSettings["selectedTypes"] = ren(x));

      // The defaults above ensure that itemIds and both date keys exist, so these copies read the
      // filled-in values.
      templateSettings["equipments"] = templateSettings.Property("itemIds")?.Value;
      // periodType is always set to CustomPeriod, overriding whatever the settings held.
      templateSettings["periodType"] = JObject.FromObject(new { PeriodType = FilterPeriodType.CustomPeriod });
      templateSettings["dateFrom"] = templateSettings.Property("dateTimeOffsetFrom")?.Value;
      templateSettings["dateUntil"] = templateSettings.Property("dateTimeOffsetUntil")?.Value;

      var serializer = JsonSerializer.CreateDefault(
        new JsonSerializerSettings
        {
          DateTimeZoneHandling = DateTimeZoneHandling.Local
        });

      var sw = new StringWriter();
      using (var jsonTextWriter = new JsonTextWriter(sw))
      {
        serializer.Serialize(jsonTextWriter, templateSettings);
      }

      return sw.ToString();
    }

    /// <summary>
    /// Calls setter only when the key is present. Only JsonSerializationException is caught, and
    /// any other exception propagates.
    /// </summary>
    private static void ReadTemplateSetting(JObject emailReportSettings, string key, Action<JToken> setter)
    {
      var settingToken = emailReportSettings.TryGetValue(key, out var token) ? token : null;
      if (settingToken != null)
      {
        try
        {
          setter(settingToken);
        }
        catch (JsonSerializationException)
        {
          //Do nothing. Filter will be remained with default value.
        }
      }
    }

    internal static JToken ren(JToken x) => x.Type == JTokenType.Array ? x : JToken.FromObject(Array.Empty<int>());   
  }
}
