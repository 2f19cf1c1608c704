/*
 * Builds KPI reports by combining a configuration fetched from a KPI microservice, equipment rows
 * read through the ORM, schedule segments from the analytics service, and aggregated values posted
 * back to the microservice. GetReportAsync first loads the context configuration and narrows the
 * requested equipment. It then groups that equipment by shared schedule, requests per-equipment
 * totals and grand totals, and assembles them into report models. When the context defines a data
 * tag, values without a group are expanded into one entry per tag. The microservice address is
 * resolved once in the constructor, and both request builders append their paths to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class KpiReportService : IKpiReportService
  {
    /// <summary>
    /// Null when no KPI microservice was found; GetReportAsync checks the flag below before any
    /// request uses this.
    /// </summary>
    private readonly Uri baseUri;
    /// <summary>
    /// Result of the lookup in the constructor; when false, GetReportAsync throws
    /// MicroserviceIsUnavailableException.
    /// </summary>
    private readonly bool mircoserviceIsRegistered;
    private readonly IMicroserviceClient client;
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    private readonly IScheduleService scheduleService;
    private readonly IEquipmentDataService equipmentDataService;
    private readonly KpiSourceProvider kpiSourceProvider;

    /// <summary>
    /// Palette for tags whose properties carry no color; 24 entries, handed out in turn and wrapped
    /// with a modulo.
    /// </summary>
    private static readonly string[] defaultColors = new[] {
    "#2E91E5", "#E15F99", "#1CA71C", "#FB0D0D", "#DA16FF", "#222A2A", "#B68100", "#750D86", "#EB663B", "#511CFB",
    "#00A08B", "#FB00D1", "#FC0080", "#B2828D", "#6C7C32", "#778AAE", "#862A16", "#A777F1", "#620042", "#1616A7",
    "#DA60CA", "#6C4516", "#0D2A63", "#AF0038"
  };

    public KpiReportService(
      IInScopeExecutor<IMicroserviceSettingsService> executor,
      IMicroserviceClient client,
      IScheduleAnalyticService scheduleAnalyticService,
      IEquipmentDataService equipmentDataService,
      KpiSourceProvider kpiSourceProvider)
    {
      Uri microservice = null;
      // The lambda writes the out value into the captured local, so the URI survives the
      // ExecuteRead call; on failure the local stays null.
      mircoserviceIsRegistered = executor.ExecuteRead(service => service.TryGetFirstMicroserviceUri("KPI", "api", out microservice));
      baseUri = microservice;
      this.client = client;
      this.scheduleAnalyticService = scheduleAnalyticService;
      this.equipmentDataService = equipmentDataService;
      this.kpiSourceProvider = kpiSourceProvider;
    }

    /// <summary>
    /// Per-context configuration: equipment subjects keyed by id, the optional data tag, and
    /// derived-value properties keyed by description id.
    /// </summary>
    private class ContextInfo
    {
      public string Name { get; internal set; }
      public long? DataTag { get; internal set; }
      public string DataTagName { get; internal set; }
      public Dictionary<long, KpiSubjectModel> WorkCenterDataById;
      public Dictionary<long, KpiValuePropertiesModel> DerivedValues;
    }

    /// <summary>
    /// Values of one derived description, keyed by equipment id; for grand totals one entry is
    /// expected and read through SingleValue.
    /// </summary>
    private class DerivedValueValues
    {
      private readonly IDictionary<long, KpiValue> valueForEquipment;

      public DerivedValueValues(IDictionary<long, KpiValue> valueForEquipment)
      {
        this.valueForEquipment = valueForEquipment;
      }

      /// <summary>
      /// First() throws if the service returned no record for this description.
      /// </summary>
      public KpiValue SingleValue => valueForEquipment.First().Value;
      public KpiValue this[long id] => valueForEquipment[id];
      public IEnumerable<long> GetTags() => valueForEquipment.Values.SelectMany(v => v.TagIds);
    }

    /// <summary>
    /// One aggregated number plus its breakdown by tag id.
    /// </summary>
    private class KpiValue
    {
      private readonly Dictionary<long, double> taggedValues;

      public KpiValue(double value, Dictionary<long, double> taggedValues)
      {
        Value = value;
        this.taggedValues = taggedValues;
      }

      public double Value { get; }
      public IEnumerable<long> TagIds => taggedValues.Keys;

      public double GetTaggedValue(long tagId)
      {
        // A tag absent from the breakdown counts as 0 rather than failing.
        return taggedValues.TryGetValue(tagId, out var value) ? value : 0;
      }
    }

    public Task<KpiReportModel> GetReportAsync(KpiContextFilter filter)
    {
      if (!mircoserviceIsRegistered)
      {
        throw new MicroserviceIsUnavailableException();
      }

      // Blocks on the configuration request; the whole method runs synchronously and returns an
      // already completed task.
      var kpiContext = GetContextInfoAsync(filter.KpiContext).Result;

      // An empty or missing item list means every equipment in the context; the list is then
      // narrowed to equipment that is available and belongs to the context.
      var workCenterIds = filter.ItemIds == null || !filter.ItemIds.Any()
        ? kpiContext.WorkCenterDataById.Keys.ToArray()
        : filter.ItemIds?.ToArray();
      // Keeping only ids present in the context guarantees that the lookups into
      // WorkCenterDataById further down find every id.
      workCenterIds = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds).Select(eq => eq.Id)
        .Where(id => kpiContext.WorkCenterDataById.ContainsKey(id)).ToArray();

      var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(
        filter.DateTimeOffsetFrom,
        filter.DateTimeOffsetUntil,
        filter.Shifts,
        filter.PeriodType?.Id
      );
      var workCenterSchedules = scheduleAnalyticService.GetScheduleSegments(workCenterIds, scheduleFilter);
      // Work centers sharing a schedule id form one aggregation range; the segments of the group's
      // first entry stand for the whole group.
      var workCenterGroups = workCenterSchedules.GroupBy(x => x.ScheduleId).Select(group =>
          (group.Select(x => x.WorkCenterId).ToArray(), group.First().ScheduleSegments))
        .ToArray();

      // Per-equipment totals cover only derived values that have an equipment group; grand totals
      // cover all of them.
      var totalValuesByWorkCenter = GetTotalValuesAsync(workCenterGroups, kpiContext, equipmentValues: true).Result;
      var grandTotalValues = GetTotalValuesAsync(workCenterGroups, kpiContext, equipmentValues: false).Result;

      var subjects = workCenterIds.ToDictionary(id => id, id => kpiContext.WorkCenterDataById[id]);

      // Lazy sequence, re-sorted on each enumeration; it holds only description ids the service
      // actually returned.
      var orderedKeys = grandTotalValues.Keys.OrderBy(key => kpiContext.DerivedValues[key].Order);

      KpiValueModel[] ProcessTaggedValue()
      {
        // Distinct tags across every grand total, so each value is expanded over the same tag set.
        var tags = grandTotalValues.Values.SelectMany(v => v.GetTags()).Distinct().ToArray();
        var tagNames = kpiSourceProvider.GetTagNames(kpiContext.DataTagName, tags).ToDictionary(v => v.Id, v => v);

        // Sorted by display name; tags without properties sort as an empty name and come first.
        var tagsWithNames = tags
          .Select(tag => new
            {
              id = tag,
              props = tagNames.TryGetValue(tag, out var tagProperties) ? tagProperties : null
            }
          )
          .OrderBy(t => t.props?.DisplayName ?? "")
          .ToArray();

        var colorIndex = 0;
        var assignedColors = new Dictionary<long, string>();
        // Example: the first colorless tag gets palette entry 0, the second entry 1, and the 25th
        // wraps back to entry 0.
        string GenerateColor() => defaultColors[colorIndex++ % defaultColors.Length];
        // Caches the color per tag id so a tag keeps one color across all values it is expanded
        // under.
        string GetColor(long id) => assignedColors.TryGetValue(id, out var color) ? color : (assignedColors[id] = GenerateColor());

        // Each ungrouped value yields one model per tag, e.g. 2 values and 3 tags give 6 models
        // named "Value (Tag)", grouped under the value's name.
        return orderedKeys
          .Where(id => kpiContext.DerivedValues[id].Group == null)
          .SelectMany(valueId => tagsWithNames.Select(tag =>
            new KpiValueModel {
              Properties = new KpiValuePropertiesModel {
                Name = kpiContext.DerivedValues[valueId].Name + " (" + (tag.props?.DisplayName ?? tag.id.ToString()) + ")",
                Color = tag.props?.Color ?? GetColor(tag.id),
                Format = kpiContext.DerivedValues[valueId].Format,
                Group = kpiContext.DerivedValues[valueId].Name,
                Order = kpiContext.DerivedValues[valueId].Order,
              },
              Value = grandTotalValues[valueId].SingleValue.GetTaggedValue(tag.id),
              ValueForSubject = kpiContext.DerivedValues[valueId].EquipmentGroup == null
                ? new Dictionary<KpiSubjectModel, double>()
                : subjects.Keys.ToDictionary(id => subjects[id],
                  id => totalValuesByWorkCenter[valueId][id].GetTaggedValue(tag.id)
                )
            })).ToArray();
      }

      // Without a data tag nothing is expanded and all values go through the untagged path below.
      var valuesWithTags = kpiContext.DataTag.HasValue ? ProcessTaggedValue() : Array.Empty<KpiValueModel>();

      // Partition with ProcessTaggedValue: with a data tag only grouped values appear here;
      // without one, every value does.
      var values = orderedKeys.Where(id => kpiContext.DerivedValues[id].Group != null || !kpiContext.DataTag.HasValue)
        .Select(valueId =>
          new KpiValueModel {
            Properties = kpiContext.DerivedValues[valueId],
            Value = grandTotalValues[valueId].SingleValue.Value,
            ValueForSubject = kpiContext.DerivedValues[valueId].EquipmentGroup == null
              ? new Dictionary<KpiSubjectModel, double>()
              : subjects.Keys.ToDictionary(id => subjects[id],
                id => totalValuesByWorkCenter[valueId][id].Value
              )
          })
        .ToArray();

      return Task.FromResult(new KpiReportModel {
        ContextName = kpiContext.Name,
        Subjects = subjects.Values.OrderBy(v => v.Name).ToArray(),
        Values = valuesWithTags.Concat(values).ToArray(),
      });
    }

    /// <summary>
    /// Reads a format field that is either plain text or a one-line JSON object with format,
    /// valueGroup and equipmentGroup.
    /// </summary>
    private static (string format, string valueGroup, string equipmentGroup) DecodeFormatAndGroup(string formatJson)
    {
      // Without RegexOptions.Singleline the dot does not match a newline, so a JSON object spread
      // over several lines falls through to the plain-text result.
      if (Regex.IsMatch(formatJson, @"^\s*{.+}\s*$"))
      {
        try
        {
          var decodedJson = JsonConvert.DeserializeObject<JObject>(formatJson);
          // A missing equipmentGroup becomes an empty string, which still requests per-equipment
          // values.
          var equipmentGroup = decodedJson.GetValue("equipmentGroup") ?? new JValue("");
          // Example: {"format":"0.0","valueGroup":"A","equipmentGroup":false} gives ("0.0", "A",
          // null); a missing format or valueGroup throws here and is swallowed below.
          return (
            decodedJson.GetValue("format").ToString(),
            decodedJson.GetValue("valueGroup").ToString(),
            equipmentGroup.Type == JTokenType.Boolean && (bool)equipmentGroup is false
              ? null
              : equipmentGroup.ToString()
          );
        }
        catch (Exception) { }
      }

      // Plain text, or JSON that failed to parse, is used whole as the format with no value group
      // and an empty equipment group.
      return (formatJson, null, "");
    }

    private async Task<Dictionary<long, DerivedValueValues>> GetTotalValuesAsync(
      (long[] workCenterIds, IReadOnlyList<ScheduleSegment> segments)[] workCenterGroups,
      ContextInfo ctx,
      bool equipmentValues)
    {
      // Posts one request for the given description ids and reshapes the response into description
      // id, then equipment id, then value.
      async Task<Dictionary<long, DerivedValueValues>> GetDictionarizedValuesAsync(long? dataTag, long[] descriptionIds)
      {
        // Skips the call entirely when there is nothing to ask for, returning an empty result.
        if (descriptionIds.Length == 0)
        {
          return new Dictionary<long, DerivedValueValues>();
        }

        var requestUri = new UriBuilder(baseUri);
        var vectorName = equipmentValues ? "totalValues" : "grandTotalValues";
        requestUri.Path += $"/DerivedValue/{vectorName}";
        var request = new Dictionary<string, object> {
          { "descriptionIds", descriptionIds },
          {
            "aggregationRange", workCenterGroups.Select(group => new {
                equipmentIds = group.Item1, periods = group.segments.Select(s => new { Start = s.Start, End = s.End })
                  .ToArray()
              }
            ).ToArray()
          }
        };
        if (dataTag.HasValue)
        {
          request.Add("tagId", dataTag.Value);
        }

        // The status code is discarded; an error body fails in deserialization instead.
        var (_, body) = await PostAsync(requestUri.Uri, request);
        // Only a type template for DeserializeAnonymousType; its literal values are never used.
        var value = new[] {
          new { descriptionId = 1L, equipment = 1L, value = 0.1, taggedValues = new[] { new { tag = 0L, value = 0.1 } } }
        };
        // Duplicate equipment ids within one description would make ToDictionary throw.
        return JsonConvert.DeserializeAnonymousType(body, value).GroupBy(value => value.descriptionId)
          .ToDictionary(v => v.Key,
            v => new DerivedValueValues(
              v.ToDictionary(record => record.equipment,
                d => new KpiValue(d.value, d.taggedValues.ToDictionary(t => t.tag, t => t.value)))));
      }

      var equipmentDescriptions = equipmentValues
        ? ctx.DerivedValues.Where(dv => dv.Value.EquipmentGroup != null).ToDictionary(kv => kv.Key, kv => kv.Value)
        : ctx.DerivedValues;

      // Ungrouped values are fetched with the tag so they carry per-tag breakdowns; grouped values
      // are fetched without it.
      if (ctx.DataTag is { } dataTag)
      {
        var grouped = equipmentDescriptions.Where(dv => dv.Value.Group != null).Select(v => v.Key).ToArray();
        var notGrouped = equipmentDescriptions.Where(dv => dv.Value.Group == null).Select(v => v.Key).ToArray();
        var resultTagged = await GetDictionarizedValuesAsync(ctx.DataTag, notGrouped);
        var result = await GetDictionarizedValuesAsync(null, grouped);
        // Both key sets come from disjoint partitions, so merging them cannot collide.
        return resultTagged.Concat(result).ToDictionary(kv => kv.Key, kv => kv.Value);
      }

      // Reached only when DataTag is null, so no tag is sent.
      return await GetDictionarizedValuesAsync(ctx.DataTag, equipmentDescriptions.Keys.ToArray());
    }

    private async Task<string> SendRequestAsync(HttpRequestMessage request)
    {
      using var response = await client.SendAsync(request, CancellationToken.None);
      // Any status other than 200, including other success codes, raises ServiceResponseException.
      if (response.StatusCode != System.Net.HttpStatusCode.OK)
      {
        throw await ServiceResponseException.CreateAsync(response);
      }
      return await response.Content.ReadAsStringAsync();
    }

    private async Task<(System.Net.HttpStatusCode statusCode, string response)> PostAsync(Uri requestUri, object body)
    {
      var json = JsonConvert.SerializeObject(body);
      // Encoding.ASCII replaces any non-ASCII character in the JSON with '?'.
      var content = new StreamContent(new MemoryStream(Encoding.ASCII.GetBytes(json))) {
        Headers = { ContentType = new MediaTypeHeaderValue("application/json") }
      };
      var request = new HttpRequestMessage(HttpMethod.Post, requestUri) { Content = content };

      using var response = await client.SendAsync(request, CancellationToken.None);
      var responseData = await response.Content.ReadAsStringAsync();
      // Returns the status alongside the body without checking it; callers decide.
      return (response.StatusCode, responseData);
    }

    private async Task<ContextInfo> GetContextInfoAsync(long contextId)
    {
      var requestUri = new UriBuilder(baseUri);

      requestUri.Path += $"/configuration/{contextId}/get";
      var request = new HttpRequestMessage(HttpMethod.Get, requestUri.ToString());

      // Read before the await so that the session current at call time is the one activated for
      // the query below.
      var session = Session.Current;

      var workCenterIds = default(long[]);

      var responseJson = await SendRequestAsync(request);
      // The anonymous object only fixes the expected shape; its sample values are not used.
      var configuration = JsonConvert.DeserializeAnonymousType(responseJson,
        new {
          name = "",
          equipment = new[] { new { id = 22L } },
          basicValues = new[] { new { id = 22L, name = "", metadata = new { isGeneral = true } } },
          derivedValues = new[] { new { id = 22L, name = "", metadata = new { isGeneral = true, format = "", color = "", sortIndex = 1, description = "" } } },
        });

      workCenterIds = Array.ConvertAll(configuration.equipment, e => e.id);

      Dictionary<long, KpiSubjectModel> workCenterDataById;
      using (session.Activate())
      {
        // ToArray materializes the query while the session is active; equipment ids not found in
        // the database are simply absent.
        workCenterDataById = Query.All<Equipment>()
          .Where(workCenter => workCenterIds.Contains(workCenter.Id))
          .Select(workCenter => new {
              workCenter.Id, workCenter.Name, workCenter.InventoryNumber, workCenter.Department
            }
          )
          .ToArray()
          .ToDictionary(
            workCenter => workCenter.Id, workCenter => new KpiSubjectModel() {
              Id = workCenter.Id,
              Name = workCenter.Name,
              InventoryNumber = workCenter.InventoryNumber,
              Path = workCenter.Department.Path
            }
          );
      }

      // The data tag is the first general basic value whose name starts with '~'; its name without
      // the leading '~' is used to look up tag names.
      var basicPropertyDataTag =
        configuration.basicValues.FirstOrDefault(bv => bv.name.StartsWith("~") && bv.metadata.isGeneral);

      return new ContextInfo {
        Name = configuration.name,
        WorkCenterDataById = workCenterDataById,
        DataTag = basicPropertyDataTag?.id,
        DataTagName = basicPropertyDataTag?.name?.TrimStart('~'),
        DerivedValues = configuration.derivedValues.Where(d => d.metadata.isGeneral).ToDictionary(
          v => v.id, v => {
            var (format, valueGroup, equipmentGroup) = DecodeFormatAndGroup(v.metadata.format);
            return new KpiValuePropertiesModel {
              Name = string.IsNullOrEmpty(v.metadata.description) ? v.name : v.metadata.description,
              Color = v.metadata.color,
              Order = v.metadata.sortIndex,
              Format = format,
              Group = valueGroup,
              EquipmentGroup = equipmentGroup
            };
          })
      };
    }
  }
}
