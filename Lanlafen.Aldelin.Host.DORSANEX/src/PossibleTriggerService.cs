/*
 * Builds the list of triggers a signal rule can be attached to, with each trigger's fields and
 * their value types, allowed operator symbols and choice lists. GetAll draws from two lazy
 * sources: states read live from every available server through its drivers, and record types
 * inspected by reflection. Entries sharing a title name are merged, keeping the first entry's
 * metadata and the first field of each name, then sorted by title. Three static helpers derive
 * field details from a property's type, falling back to string, all six operators and no choices
 * when no property exists. Server calls are waited on synchronously.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Reflection;
using Lanlafen.DORSANEX.Contracts;
using Base;
using global::DORSANEX.Core.DO.Context;
using global::DORSANEX.Core.Services;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using ResourceManager = Base.ResourceManager;

/// <summary>
/// Builds the trigger catalogue from two sources: states reported live by each reachable DORSANEX
/// server, and a fixed list of record event types.
/// </summary>
public class PossibleTriggerService : IPossibleTriggerService
{
    private readonly IServerDataResolver serverDataResolver;
    private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
    private readonly ITitleService titleService;
    private readonly IDriverStateFieldsRegistry driverStateFieldsRegistry;
    /// <summary>
    /// Used only to query Server rows so the resolver's available ids can be turned into endpoints.
    /// </summary>
    private readonly IDatabaseContext dbContext;

    public PossibleTriggerService(
        IServerDataResolver serverDataResolver,
        IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
        ITitleService titleService,
        IDriverStateFieldsRegistry driverStateFieldsRegistry,
        IDatabaseContext dbContext)
    {
        this.serverDataResolver = serverDataResolver;
        this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
        this.titleService = titleService;
        this.driverStateFieldsRegistry = driverStateFieldsRegistry;
        this.dbContext = dbContext;
    }

    /// <summary>
    /// Returns enumerable of supported at server side <see cref="SignalTriggerInfo"/>,
    /// grouped by title with their fields merged by name and ordered by title
    /// </summary>
    /// <returns>List of available TriggerInfo's</returns>
    public IEnumerable<SignalTriggerInfo> GetAll()
    {
        var stateTriggers = new List<SignalTriggerInfo>();
        
        // State triggers go first, so when a state trigger and a record trigger share a title
        // name, the merged entry takes its name, provider type and group from the state trigger.
        // Both sources are iterators and only run here, when AddRange enumerates them.
        stateTriggers.AddRange(this.GetCurrentStateTriggers());
        stateTriggers.AddRange(this.GetRecordTriggers());
        
        return stateTriggers
            .GroupBy(trigger => trigger.TitleName)
            .Select(group =>
            {
                var sampleTrigger = group.First();
                // Fields from every trigger in the group are pooled and deduplicated by name, and
                // the first occurrence wins; for example, two servers that both report a state
                // with a "Code" field yield one "Code" field with the first server's caption and
                // types.
                var aggregatedFields = group
                    .SelectMany(trigger => trigger.Fields)
                    .GroupBy(field => field.Name)
                    .Select(fieldGroup => fieldGroup.First())
                    .ToList();

                return new SignalTriggerInfo
                {
                    Name = sampleTrigger.Name,
                    ProviderType = sampleTrigger.ProviderType,
                    TitleName = sampleTrigger.TitleName,
                    Fields = aggregatedFields,
                    Group = sampleTrigger.Group,
                };
            })
            .OrderBy(trigger => trigger.TitleName)
            .ToArray();
    }

    /// <summary>
    /// For each available server, asks for its drivers, then for each driver's states, and groups
    /// those states by name, so one trigger is yielded per state name per server. The same state
    /// name on several servers yields several triggers, which GetAll merges. Nothing runs until the
    /// sequence is enumerated.
    /// </summary>
    private IEnumerable<SignalTriggerInfo> GetCurrentStateTriggers()
    {
        var providerType = SignalProviderType.ByServerStateName;
        var groupName = ResourceManager.GetString("signalProviderTypeByServerStateName");
        var serverIds = this.serverDataResolver.GetAvailableServerIds();
        // Only servers whose id the resolver reports as available are queried; ToArray runs the
        // database query once, before any REST call.
        var endpoints = this.dbContext.Session.Query.All<Server>().Where(x => serverIds.Contains(x.Id)).Select(server => server.ToDorsanexServerEndpoint()).ToArray();

        foreach (var endpoint in endpoints)
        {
            // Blocking on each task keeps the iterator synchronous. One request lists the drivers,
            // then one more request per driver fetches its states. An exception from any call
            // surfaces directly rather than wrapped in an AggregateException, and it ends the
            // enumeration.
            var groupedNameInfoByServerStateName = this.dorsanexServerSettingsRestClient
                .GetDriversAsync(endpoint)
                .GetAwaiter()
                .GetResult()
                .SelectMany(x => this.dorsanexServerSettingsRestClient
                    .GetDriverStatesAsync(endpoint, x.Identifier)
                    .GetAwaiter()
                    .GetResult())
                .GroupBy(x => x.Name);
    
            foreach (var stateConfigurations in groupedNameInfoByServerStateName)
            {
                var stateConfiguration = stateConfigurations.FirstOrDefault();
                if (stateConfiguration == default(DriverStateConfigurationInfo))
                {
                    continue;
                }
                var name = stateConfiguration.Name;
                IEnumerable<string> names;
                // The "Messages" state is published as "Message" with a fixed set of four fields
                // instead of registry fields. The event type, title and property lookups below
                // also use the renamed value.
                if (stateConfiguration.Name == "Messages")
                {
                    name = "Message";
                    names = ["Type", "Code", "Text", "Category"];
                }
                else
                {
                    // Every driver reporting this state name contributes the fields registered for
                    // its own driver and state identifiers; Distinct keeps one copy when drivers
                    // share field names.
                    names = stateConfigurations.SelectMany(s => driverStateFieldsRegistry.Get(s.DriverIdentifier, s.Identifier)).Distinct();
                }
                var type = EventInfoTypeHelper.GetEventInfoType(name);
                // A state name with no event info type, or one mapped to the shared type, is shown
                // under its raw name; otherwise the caption of the event type is used.
                var titleName = type == null || type == typeof(SharedEventInfo) ? name : this.titleService.GetCaption(type);
                // A name with no known event info type gets fields with raw names and string
                // defaults.
                var fields = names.Select(f => CreateServerTriggerFieldInfo(name, type, f)).ToList();

                yield return new SignalTriggerInfo
                {
                    Name = name,
                    TitleName = titleName,
                    ProviderType = providerType,
                    Group = groupName,
                    Fields = fields,
                };
            }
        }
    }
    
    /// <summary>
    /// The property is looked up on the event type by a name the helper builds from the state name
    /// and the field name. If the type is known but has no such property, the field gets the same
    /// raw-name and string fallbacks as an unknown type.
    /// </summary>
    private TriggerFieldInfo CreateServerTriggerFieldInfo(string name, Type? type, string fieldName)
    {
        var fullPropName = type?.GetProperty(EventInfoTypeHelper.GetEventInfoTypePropertyName(name, fieldName));
        return new TriggerFieldInfo
        {
            Name = fieldName,
            TitleName = fullPropName == null ? fieldName : this.titleService.GetCaption(fullPropName),
            ValueType = GetValueType(fullPropName),
            RuleOperators = GetRuleOperators(fullPropName),
            Enums = GetEnums(fullPropName),
        };
    }
    
    /// <summary>
    /// Yields one trigger per model type in the fixed list that has at least one titled property,
    /// in list order.
    /// </summary>
    private IEnumerable<SignalTriggerInfo> GetRecordTriggers()
    {
        var types = new[]
        {
            typeof(DownloadProgramRecordModel),
            typeof(MachineStateEventModel),
            typeof(ProcessingProgramRecordModel),
            typeof(DonwtimeReasonForSignal),
            typeof(IndicatorValidationEventInfo),
            typeof(WorkCenterScheduleStateChanged),
        };
        var providerType = SignalProviderType.ByRecordType;
        var groupName = ResourceManager.GetString("signalProviderTypeByRecordType");
        
        foreach (var type in types)
        {
            // Only public instance properties declared on the type itself and carrying
            // TitleAttribute become fields, so inherited properties are never offered. A type with
            // none is skipped.
            var propNames = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(prop => prop.IsDefined(typeof(TitleAttribute)))
                .Select(property => property.Name)
                .ToList();
            if (propNames.Count == 0)
            {
                continue;
            }
            yield return new SignalTriggerInfo
            {
                Name = type.Name,
                TitleName = this.titleService.GetCaption(type),
                Group = groupName,
                ProviderType = providerType,
                Fields = propNames.Select(f => CreateRecordTriggerFieldInfo(type, f)).ToList(),
            };
        }
    }
    
    private TriggerFieldInfo CreateRecordTriggerFieldInfo(Type type, string fieldName)
    {
        // The name was taken from the type's own properties, so the lookup targets a property that
        // carries a title caption.
        var fullPropName = type.GetProperty(fieldName);
        return new TriggerFieldInfo
        {
            Name = fieldName,
            TitleName = this.titleService.GetCaption(fullPropName),
            ValueType = GetValueType(fullPropName),
            RuleOperators = GetRuleOperators(fullPropName),
            Enums = GetEnums(fullPropName),
        };
    }
    
    /// <summary>
    /// Get ValueType
    /// </summary>
    private static TriggerRuleValueType GetValueType(PropertyInfo? propertyInfo)
    {
        // A null property, as happens for server fields that match no event property, is treated
        // as text.
        if (propertyInfo == null)
        {
            return TriggerRuleValueType.String;
        }

        var type = propertyInfo.PropertyType;

        // Nullable wrappers are removed first, so an int? property maps exactly like int.
        if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>)))
        {
            type = Nullable.GetUnderlyingType(type);
        }

        if (type == typeof(string))
        {
            return TriggerRuleValueType.String;
        }
        // Only these six integer types count as Number; byte, sbyte and decimal fall through to
        // String at the end.
        if (type == typeof(long) ||
            type == typeof(int) ||
            type == typeof(short) ||
            type == typeof(ushort) ||
            type == typeof(ulong) ||
            type == typeof(uint))
        {
            return TriggerRuleValueType.Number;
        }
        if (type == typeof(DateTime) || type == typeof(DateTimeOffset))
        {
            return TriggerRuleValueType.DateTime;
        }
        if (type == typeof(TimeSpan))
        {
            return TriggerRuleValueType.TimeSpan;
        }
        // Floating-point types get their own kind, separate from integers.
        if (type == typeof(float) || type == typeof(double))
        {
            return TriggerRuleValueType.FloatNumber;
        }
        // Everything else, including bool, enums, Guid and class types, is compared as text.
        return TriggerRuleValueType.String;
    }

    /// <summary>
    /// Get RuleOperators By ValueType
    /// </summary>
    private static string[] GetRuleOperators(PropertyInfo? propertyInfo)
    {
        // These are the same six symbols that SignalEnumExtensions converts to and from
        // RuleOperator values.
        string[] defaultOperators = new[] { "=", "<", "≤", ">", "≥", "≠" };
        if (propertyInfo == null)
        {
            return defaultOperators;
        }

        var type = propertyInfo.PropertyType;

        if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>)))
        {
            type = Nullable.GetUnderlyingType(type);
            if (type == null)
            {
                return Array.Empty<string>();
            }
        }

        // Ordered types get all six operators; for example, a DateTimeOffset? property is
        // unwrapped above and lands here.
        if (type == typeof(double) ||
            type == typeof(int) ||
            type == typeof(long) ||
            type == typeof(short) ||
            type == typeof(DateTimeOffset) ||
            type == typeof(DateTime) ||
            type == typeof(DateTime?) ||
            type == typeof(TimeSpan) ||
            type == typeof(Guid))
        {
            return defaultOperators;
        }

        // Booleans, enums and class types, string included, only support equality and inequality.
        if (type == typeof(bool) || type.IsEnum || type.IsClass)
        {
            return new[] { "=", "≠" };
        }

        if (type == typeof(string))
        {
            return new[] { "=", "≠" };
        }
        // Any other type, for example float, uint or a non-enum struct, gets no operators.
        return Array.Empty<string>();
    }

    /// <summary>
    /// Get All Enums fields info
    /// </summary>
    private static List<EnumInfo> GetEnums(PropertyInfo? propertyInfo)
    {
        if (propertyInfo == null)
        {
            return new List<EnumInfo>();
        }

        var type = propertyInfo.PropertyType;
        if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>)))
        {
            type = Nullable.GetUnderlyingType(type);
            if (type == null)
            {
                throw new InvalidOperationException("Property type is null.");
            }
        }

        // Booleans become a yes/no choice with true and false as ids.
        if (type == typeof(bool) || type == typeof(bool?))
        {
            var result = new List<EnumInfo>()
            {
                new EnumInfo { Id = true, Title = ResourceManager.GetString("yes") },
                new EnumInfo { Id = false, Title = ResourceManager.GetString("no") },
            };

            // The original property type is checked here because the local type was already
            // unwrapped. Only nullable booleans get a third, empty choice with a null id.
            if (propertyInfo.PropertyType == typeof(bool?))
            {
                result.Add(new EnumInfo { Id = null, Title = ResourceManager.GetString("emptyValue") });
            }

            return result;
        }

        // Non-enum value types and strings have no choice list; enums pass through to the loop
        // below.
        if (type.IsValueType || type == typeof(string))
        {
            if (!type.IsEnum)
            {
                return new List<EnumInfo>();
            }
        }

        // Any other class type offers a single empty choice with a null id.
        if (type.IsClass)
        {
            return new() { new EnumInfo { Id = null, Title = ResourceManager.GetString("emptyValue") } };
        }

        // One choice per value returned by Enum.GetValues, with the enum value itself as id and
        // its localized text as title.
        var enums = new List<EnumInfo>();
        var enumValues = Enum.GetValues(type);
        foreach (var enumValue in enumValues)
        {
            enums.Add(
                new EnumInfo
                {
                    Id = enumValue,
                    Title = EnumExtensions.GetLocalization((Enum) enumValue),
                });
        }

        return enums;
    }
}
